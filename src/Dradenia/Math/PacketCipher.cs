namespace Dradenia.Math
{
	// The packet cipher: a keyed, length-preserving transform of d[0..len) in place. A xorshift
	// key stream is added to each byte and chained through the previous output byte, so _FPI4
	// undoes _vGqg with the same key. Key 0 leaves the data alone.
	public class PacketCipher
	{
		private static uint Next(uint s)
		{
			s ^= s << 13;
			s ^= s >> 17;
			s ^= s << 5;
			return s;
		}

		public static void _vGqg(ref byte[] d, ushort len, uint key)
		{
			if ( key == 0 || d == null )
			{
				return;
			}
			uint s = key;
			byte prev = (byte)( key >> 24 );
			for ( int i = 0; i < len; i++ )
			{
				s = Next( s );
				byte c = (byte)( ( d[i] ^ (byte)s ^ prev ) + (byte)( s >> 8 ) );
				d[i] = c;
				prev = c;
			}
		}

		public static void _FPI4(ref byte[] d, ushort len, uint key)
		{
			if ( key == 0 || d == null )
			{
				return;
			}
			uint s = key;
			byte prev = (byte)( key >> 24 );
			for ( int i = 0; i < len; i++ )
			{
				s = Next( s );
				byte c = d[i];
				d[i] = (byte)( (byte)( c - (byte)( s >> 8 ) ) ^ (byte)s ^ prev );
				prev = c;
			}
		}
	}
}
