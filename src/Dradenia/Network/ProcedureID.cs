/*
 * Holds a byte service id and a uint sub id, and writes them to or reads them from a PacketBuff.
 */
using System.Reflection;

namespace Dradenia.Network
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public class ProcedureID : IPacketBuff
	{
		// service id
		private byte srvId;
		// sub id
		private uint subId;

		public ProcedureID()
		{
		}

		public void Write(PacketBuff packetBuff)
		{
			packetBuff.Write(srvId);
			packetBuff.Write(subId);
		}
		
		/// <summary>
		/// Reads must follow Write's order (service id, then sub id), or the fields are filled with
		/// each other's bytes.
		/// </summary>
		public void Read(PacketBuff packetBuff)
		{
			packetBuff.Read(ref srvId);
			packetBuff.Read(ref subId);
		}
	}
}
