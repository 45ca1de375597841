/*
 * Compresses and restores byte blocks of up to a u16 size with a canonical Huffman code. Encode
 * counts byte frequencies, BuildLengths turns them into code lengths of at most 15 bits, and
 * Canonical assigns codes from those lengths alone, so the output only needs to store the lengths.
 * Decode rebuilds the same symbol order from the stored table and walks the bits one length at a
 * time. When coding would not beat the raw bytes plus the 3-byte header, Encode stores the block
 * unchanged instead.
 */
using System.Collections.Generic;

namespace Dradenia.Math
{
	// Canonical Huffman coder. Output: [0] mode (0 stored, 1 coded), [1..2] u16 byte count, then
	// the bytes as they are (stored) or 128 bytes of 4-bit code lengths and the codes, MSB first.
	public class AHuffman
	{
		private const int MAX_LEN = 15;
		/// <summary>
		/// The 3-byte header plus 128 bytes that pack the 256 four-bit lengths; coded data starts
		/// at this offset.
		/// </summary>
		private const int HEAD = 3 + 128;

		public byte[] te = new byte[61440];

		public void Encode(byte[] src, ushort n, ref byte[] dst, ref ushort dstLen)
		{
			int[] freq = new int[256];
			for ( int i = 0; i < n; i++ )
			{
				freq[src[i]]++;
			}
			byte[] lens = BuildLengths( freq );
			long bits = 0;
			for ( int s = 0; s < 256; s++ )
			{
				bits += (long)freq[s] * lens[s];
			}
			// Worked example: 100 copies of one byte give that byte length 1, so 100 bits, 13
			// bytes and 131 + 13 = 144 in total; that is not below 103, so the block is stored.
			int coded = HEAD + (int)( ( bits + 7 ) / 8 );
			// An empty input is always stored, so the output is just the 3-byte header with a
			// count of 0.
			bool store = n == 0 || coded >= n + 3;
			int size = store ? n + 3 : coded;
			// n is a ushort, but the stored form adds 3 bytes, so n above 65532 can overflow the
			// u16 length and is rejected here.
			if ( size > ushort.MaxValue )
			{
				throw new System.ArgumentOutOfRangeException( "AHuffman.Encode: " + n + " bytes" );
			}
			// A caller's buffer is reused when it is large enough; bytes past size are left as
			// they were, so read only dstLen bytes.
			if ( dst == null || dst.Length < size )
			{
				dst = new byte[size];
			}
			dst[0] = (byte)( store ? 0 : 1 );
			dst[1] = (byte)n;
			dst[2] = (byte)( n >> 8 );
			if ( store )
			{
				System.Array.Copy( src, 0, dst, 3, n );
			}
			else
			{
				for ( int s = 0; s < 256; s += 2 )
				{
					// Even symbols take the low nibble and odd symbols the high one; each length
					// fits in 4 bits because BuildLengths caps it at 15.
					dst[3 + s / 2] = (byte)( lens[s] | ( lens[s + 1] << 4 ) );
				}
				uint[] codes = Canonical( lens );
				int pos = HEAD, acc = 0, used = 0;
				for ( int i = 0; i < n; i++ )
				{
					int len = lens[src[i]];
					uint code = codes[src[i]];
					// Bits of each code go out most significant first, matching the order in which
					// Decode reads them.
					for ( int b = len - 1; b >= 0; b-- )
					{
						acc = ( acc << 1 ) | (int)( ( code >> b ) & 1 );
						if ( ++used == 8 )
						{
							dst[pos++] = (byte)acc;
							acc = 0;
							used = 0;
						}
					}
				}
				// The last partial byte is padded with zero bits at its low end.
				if ( used > 0 )
				{
					dst[pos] = (byte)( acc << ( 8 - used ) );
				}
			}
			dstLen = (ushort)size;
		}

		public bool Decode(byte[] src, ushort n, ref byte[] dst, ref ushort dstLen)
		{
			if ( src == null || n < 3 || src.Length < n )
			{
				return false;
			}
			// The original byte count is read little-endian, the same way Encode wrote it.
			int count = src[1] | ( src[2] << 8 );
			if ( dst == null || dst.Length < count )
			{
				dst = new byte[count];
			}
			if ( src[0] == 0 )
			{
				if ( n < 3 + count )
				{
					return false;
				}
				System.Array.Copy( src, 3, dst, 0, count );
				dstLen = (ushort)count;
				return true;
			}
			if ( src[0] != 1 || n < HEAD )
			{
				return false;
			}
			byte[] lens = new byte[256];
			int[] perLen = new int[MAX_LEN + 1];
			for ( int s = 0; s < 256; s++ )
			{
				lens[s] = (byte)( ( src[3 + s / 2] >> ( ( s & 1 ) * 4 ) ) & 0xF );
				perLen[lens[s]]++;
			}
			// Unused symbols have length 0; they are cleared here so they do not count as codes.
			perLen[0] = 0;
			// Kraft check: left is how many codes are still free at each length. If a table asks
			// for more codes than exist, left goes negative and the block is rejected before
			// sorted can be indexed out of range.
			int left = 1;
			for ( int l = 1; l <= MAX_LEN; l++ )
			{
				left = ( left << 1 ) - perLen[l];
				if ( left < 0 )
				{
					return false;
				}
			}
			// Symbols are ordered by length and then by value, the same order Canonical uses to
			// hand out codes.
			List<byte> sorted = new List<byte>();
			for ( int l = 1; l <= MAX_LEN; l++ )
			{
				for ( int s = 0; s < 256; s++ )
				{
					if ( lens[s] == l )
					{
						sorted.Add( (byte)s );
					}
				}
			}
			int bit = HEAD * 8, end = n * 8;
			for ( int i = 0; i < count; i++ )
			{
				// first is the first canonical code of the current length and index is where that
				// length starts in sorted. Example with a=1 and b,c=2 bits: reading 1,1 fails at
				// length 1, then gives code 3, first 2, so sorted[1+1] = c.
				int code = 0, first = 0, index = 0, len = 1;
				for ( ; ; len++ )
				{
					// Running past the n input bytes, or past 15 bits without a match, rejects the
					// block.
					if ( len > MAX_LEN || bit >= end )
					{
						return false;
					}
					code |= ( src[bit >> 3] >> ( 7 - ( bit & 7 ) ) ) & 1;
					bit++;
					if ( code - first < perLen[len] )
					{
						dst[i] = sorted[index + code - first];
						break;
					}
					index += perLen[len];
					first = ( first + perLen[len] ) << 1;
					code <<= 1;
				}
			}
			dstLen = (ushort)count;
			return true;
		}

		// Huffman code lengths, halving the counts until no code is longer than MAX_LEN.
		private static byte[] BuildLengths(int[] freq)
		{
			// A copy is used so the halving below leaves the caller's counts unchanged.
			int[] f = (int[])freq.Clone();
			while ( true )
			{
				byte[] lens = new byte[256];
				// Ids 0 to 255 are leaves and ids from 256 up are merged nodes; 256 leaves make at
				// most 511 nodes.
				int[] parent = new int[511];
				PriorityQueue<int, long> queue = new PriorityQueue<int, long>();
				long[] weight = new long[511];
				for ( int s = 0; s < 256; s++ )
				{
					if ( f[s] > 0 )
					{
						weight[s] = f[s];
						queue.Enqueue( s, f[s] );
					}
				}
				if ( queue.Count == 0 )
				{
					return lens;
				}
				// A lone symbol still gets a 1-bit code, so every coded byte uses at least one
				// bit.
				if ( queue.Count == 1 )
				{
					lens[queue.Dequeue()] = 1;
					return lens;
				}
				int next = 256;
				// Each merge joins the two lightest nodes, and the last node created is the root.
				while ( queue.Count > 1 )
				{
					int a = queue.Dequeue(), b = queue.Dequeue();
					weight[next] = weight[a] + weight[b];
					parent[a] = next;
					parent[b] = next;
					queue.Enqueue( next, weight[next] );
					next++;
				}
				int root = next - 1, max = 0;
				for ( int s = 0; s < 256; s++ )
				{
					if ( f[s] == 0 )
					{
						continue;
					}
					int depth = 0;
					// The depth of each leaf, found by walking its parents up to the root, is its
					// code length.
					for ( int x = s; x != root; x = parent[x] )
					{
						depth++;
					}
					lens[s] = (byte)System.Math.Min( depth, 255 );
					max = System.Math.Max( max, depth );
				}
				if ( max <= MAX_LEN )
				{
					return lens;
				}
				for ( int s = 0; s < 256; s++ )
				{
					if ( f[s] > 0 )
					{
						// Halving flattens the tree until no code is longer than 15. The | 1 keeps
						// every used symbol at a count of at least 1, for example 6 becomes 3 and
						// 1 stays 1, so no used symbol drops out.
						f[s] = ( f[s] >> 1 ) | 1;
					}
				}
			}
		}

		/// <summary>
		/// Codes of equal length are consecutive in symbol order, and the running code shifts left
		/// at each longer length. Example: lengths a=1, b=2, c=2 give a=0, b=10, c=11.
		/// </summary>
		private static uint[] Canonical(byte[] lens)
		{
			uint[] codes = new uint[256];
			uint code = 0;
			for ( int l = 1; l <= MAX_LEN; l++ )
			{
				for ( int s = 0; s < 256; s++ )
				{
					if ( lens[s] == l )
					{
						codes[s] = code++;
					}
				}
				code <<= 1;
			}
			return codes;
		}
	}
}
