/*
 * Combines a SessionID and a ProcedureID into one unit, writing and reading the session first and
 * then the procedure.
 */
using UnityEngine;


namespace Dradenia.Network
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public class RPCContext : IPacketBuff
	{
		/// <summary>
		/// Both parts start as default instances, so Write never meets a null part even before any
		/// Read.
		/// </summary>
		private SessionID sessionId = new SessionID();
		private ProcedureID pcdId = new ProcedureID();
		
		public RPCContext()
		{
		}

		public void Write(PacketBuff packetBuff)
		{
			packetBuff.Write<SessionID>(sessionId);
			packetBuff.Write<ProcedureID>(pcdId);
		}

		public void Read(PacketBuff packetBuff)
		{
			// Reads in the same order as Write, passing each existing part by ref.
			packetBuff.Read<SessionID>(ref sessionId);
			packetBuff.Read<ProcedureID>(ref pcdId);
		}
	}
}
