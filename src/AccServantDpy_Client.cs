/*
 * Base network object with class id 35000 that turns incoming RPC ids into the abstract
 * CB_SendComman and CB_Heartbeat callbacks and builds the outgoing command and heartbeat packets.
 * Both send paths and both handled incoming RPCs reset Main.waittingConnectTime to 0. The last
 * sent JSON is kept in a static field only while Main.goWaitting exists, so ResendLastComman can
 * replay it and Clear drops it.
 */
using UnityEngine;
using Dradenia.Network;
using BELREVIK.PackageImages;
using System.Xml.Serialization;

[System.Reflection.Obfuscation(Exclude = true)]
abstract public partial class AccServantDpy_Client : NetObject
{
	private _fields attribute;

	#region CallbackFunctions
		public abstract void CB_SendComman(string strJson);
	
		public abstract void CB_Heartbeat();
	#endregion
	
	/// <summary>
	/// Static, so it is shared by every instance; null or empty means there is nothing to resend.
	/// </summary>
	private static string mLastJson      = null;
	public AccServantDpy_Client() {
		m_ClassID = 35000;
	}
	
	public static int RegisterRpcHashes()
	{
		Main._8kry.ࡤ[39867]=0x675473AC;
		Main._8kry.ࡤ[39256]=0x389D3763;
		Main._8kry.ࡤ[35595]=0x71F86053;
		Main._8kry.ࡤ[39461]=0x5B8C2F19;
		Main._8kry.ࡤ[35037]=0x4598386C;
		Main._8kry.ࡤ[38995]=0x4F7F0230;
        return 0;
	}
	
	/// <summary>
	/// 处理中转过来的PRC调用
	/// </summary>
	public override void Process(ushort rpcID,PacketBuff packetBuff)
	{
		switch((RPC_Player_Enum)rpcID)
		{
			// Unlisted RPC ids fall through the switch and are ignored without resetting the wait
			// time.
			case RPC_Player_Enum.RPC_Player_CB_SendComman: 
			{
				Main.waittingConnectTime=0;
				string strJson = string.Empty;
				packetBuff.Read(ref strJson);
				
				CB_SendComman(strJson); 
			}
			break;
			case RPC_Player_Enum.RPC_Player_CB_Heartbeat: 
			{
				Main.waittingConnectTime=0;
				CB_Heartbeat(); 
			}
			break;
		}
	}
	
	public override void UpdateAttribute(PacketBuff packetBuff)
	{
		//暂时没有需要发送属性的地方了
	}
	
	public void SendComman(string strJson)
	{
		// Order matters: header first, then the instance id and payload, with WritePackSize last
		// after every field is written.
		PacketBuff packetBuff = PacketBuff.CreateInstance();
		packetBuff.WritePackHeader((ushort)RPC_Player_Enum.RPC_Player_SC_SendComman);
		packetBuff.Write<RPCNetID>(m_Instance);
		packetBuff.Write(strJson);
		packetBuff.WritePackSize();
		Main._8kry._oJkZ._FNTG(packetBuff,true);
		
		Main.waittingConnectTime = 0;
		
		if(Main.goWaitting!=null)
		{
			// Kept only while the waiting object exists; otherwise any older JSON is dropped so a
			// later resend cannot replay it.
			mLastJson = strJson;
		}
		else
		{
			mLastJson = null;
		}
	}
	
	public void ResendLastComman()
	{
		if(!string.IsNullOrEmpty(mLastJson))
		{
			SendComman(mLastJson);
		}
	}
	
	public static void Clear()
	{
		mLastJson = null;
	}
	
	public void Heartbeat()
	{
		PacketBuff packetBuff = PacketBuff.CreateInstance();
		packetBuff.WritePackHeader((ushort)RPC_Player_Enum.RPC_Player_SC_Heartbeat);
		packetBuff.Write<RPCNetID>(m_Instance);
		packetBuff.WritePackSize();
		Main._8kry._oJkZ._FNTG(packetBuff,true);
		

		
		Main.waittingConnectTime = 0;
	}

	struct _fields
	{
	}
}
