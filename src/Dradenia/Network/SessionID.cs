/*
 * Carries a session's service, socket and ticket ids, and writes them to or reads them from a
 * PacketBuff in that fixed order.
 */
using System.Reflection;

namespace Dradenia.Network
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public class SessionID : IPacketBuff
	{
		// service id
		private byte serviceId;
		// socket id
		private uint socketId;
		// ticket id
		private uint ticketId;
	
		public SessionID()
		{
		}

		public void Write(PacketBuff packetBuff)
		{
			packetBuff.Write(serviceId);
			packetBuff.Write(socketId);
			packetBuff.Write(ticketId);
		}
		
		public void Read(PacketBuff packetBuff)
		{
			// Reads must match Write's order exactly, because each field is filled from the next
			// value in the buffer.
			packetBuff.Read(ref serviceId);
			packetBuff.Read(ref socketId);
			packetBuff.Read(ref ticketId);
		}
	}
}
