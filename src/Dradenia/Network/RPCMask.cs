namespace Dradenia.Network
{
	// The bits of the attributes a packet carries (e.g. SGChat's jsonMask 0x0002); u16 on the wire.
	[System.Reflection.Obfuscation(Exclude = true)]
	public class RPCMask : IPacketBuff
	{
		public ushort m_Mask;

		public RPCMask()
		{
		}

		public RPCMask(ushort mask)
		{
			m_Mask = mask;
		}

		public bool IsUpdated(int mask)
		{
			return ( m_Mask & mask ) != 0;
		}

		public void Write(PacketBuff packetBuff)
		{
			packetBuff.Write(m_Mask);
		}

		public void Read(PacketBuff packetBuff)
		{
			packetBuff.Read(ref m_Mask);
		}
	}
}
