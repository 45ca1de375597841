/*
 * Identifies a networked object by a service id and an object id, and writes or reads both to a
 * PacketBuff. Its value equality and matching hash code let it serve as a key in dictionaries and
 * sets.
 */
using System;

namespace Dradenia.Network
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public class RPCNetID : IPacketBuff, IEquatable<RPCNetID>
	{
		public byte srvId;
		public uint objId;

		public RPCNetID() { }

		public RPCNetID(byte serviceId, uint objectId)
		{
			srvId = serviceId;
			objId = objectId;
		}

		public bool Equals(RPCNetID obj)
		{
			return obj != null && srvId == obj.srvId && objId == obj.objId;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as RPCNetID);
		}

		public override int GetHashCode()
		{
			// XORs the two ids, so equal ids always hash the same. For example, srvId 3 and objId
			// 5 give 6.
			return (int)objId ^ (int)srvId;
		}

		public void Write(PacketBuff packetBuff)
		{
			packetBuff.Write(srvId);
			packetBuff.Write(objId);
		}
		
		public void Read(PacketBuff packetBuff)
		{
			packetBuff.Read(ref srvId);
			packetBuff.Read(ref objId);
		}

		public bool IsValid()
		{
			// A default-constructed id has both fields at zero, so it is never valid; both fields
			// must be nonzero.
			return (srvId != 0 && objId != 0);
		}
	}
}
