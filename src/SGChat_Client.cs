/*
 * Network object with class id 40900 holding one JSON string; an UP_STATE RPC reads the update
 * mask, then the string if its bit is set, and reports it through OnUpdateJson.
 */
using UnityEngine;
using Dradenia.Network;

[System.Reflection.Obfuscation(Exclude = true)]
abstract public class SGChat_Client : NetObject
{

	private _fields attribute;
	
	public string json
	{
		get
		{ 
			return attribute.json;
		}
		set
		{
			attribute.json = value;
		}
	}
	
	public SGChat_Client() {
		m_ClassID = 40900;
	}
	
	public static int RegisterRpcHashes()
	{
		Main._8kry.ࡤ[40953]=0x1497329C;
		Main._8kry.ࡤ[40959]=0x27883719;
        return 0;
	}
	public override void Process(ushort rpcID, PacketBuff packetBuff)
	{
		switch ((RPC_SGChat_Enum)rpcID)
		{
		case RPC_SGChat_Enum.RPC_SGChat_UP_STATE:
			ReadMask(packetBuff);
			UpdateAttribute(packetBuff);
			break;

		}
	}

	/// <summary>
	/// Empty by default; SGChat does not override it.
	/// </summary>
	public virtual void OnUpdateJson(string json)
	{}

	public override void UpdateAttribute(PacketBuff packetBuff)
	{
	    // Without bit 0x0002 in the mask nothing is read and the previous json value stays.
	    if (!m_InitMask.IsUpdated((int)UpdateMask.jsonMask))
	    {
	        return;
	    }
        packetBuff.Read(ref attribute.json);
        OnUpdateJson(attribute.json);
    }

	
	struct _fields
	{
		public string json;
	}
	enum UpdateMask:ushort
	{
		
		jsonMask = 0x0002,
	}
}
