/*
 * Contract for types that write themselves into, and read themselves from, a PacketBuff.
 */
namespace Dradenia.Network
{
	public interface IPacketBuff
	{
		void Write(PacketBuff packetBuff);
		void Read(PacketBuff packetBuff);
	}
}
