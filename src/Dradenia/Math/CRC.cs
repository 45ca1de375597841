/*
 * Computes the standard reflected CRC-32 from a 256-entry table that is built once, when the class
 * is first used.
 */
namespace Dradenia.Math
{
	public class CRC
	{
		private static readonly uint[] table = MakeTable();

		private static uint[] MakeTable()
		{
			uint[] t = new uint[256];
			for ( uint n = 0; n < 256; n++ )
			{
				uint c = n;
				for ( int k = 0; k < 8; k++ )
				{
					c = ( c & 1 ) != 0 ? 0xEDB88320u ^ ( c >> 1 ) : c >> 1;
				}
				t[n] = c;
			}
			return t;
		}

		// CRC-32 (IEEE 802.3) over data[start..end).
		public static uint CRC32(byte[] data, int start, int end)
		{
			uint c = 0xFFFFFFFFu;
			for ( int i = start; i < end; i++ )
			{
				// Each byte is folded in through the table. When start equals end the result is 0.
				c = table[( c ^ data[i] ) & 0xFF] ^ ( c >> 8 );
			}
			return c ^ 0xFFFFFFFFu;
		}
	}
}
