/*
 * Base for the login service that decodes incoming RPCs into the abstract callbacks LoginService
 * implements and encodes the Login, Reconnect and GetServiceTime requests. Each Process case reads
 * its arguments in the order the server wrote them, and each send method writes header, fields,
 * then size before passing the buffer to Main._8kry._oJkZ._FNTG. Unlike the account object's
 * packets, these carry no instance id, and unknown RPC ids are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Dradenia.Network;
using System.Reflection;

[Obfuscation(Exclude = true)]
abstract public class RPCBase_LoginService_S 
{
	/// <summary>
	/// 登陆返回
	/// </summary>
	public abstract void CB_LoginResult(ushort loginResult);
	
	public abstract void CB_SynPlayer(NetObject player,uint iServerTime);
	public abstract void CB_ReciveMessage(List<string> text, List<ushort>messageType);
	public abstract void CB_Logout(bool bLogout);
	public abstract void CB_GetServiceTime(uint serviceTime);
	public abstract void CB_SendChatMessage(NetGroup grp);

	/// <summary>
	/// Writes fixed values at fixed keys of Main._8kry.ࡤ, four of them zero, and always returns 0.
	/// </summary>
	static public int RegisterRpcHashes()
	{
		Main._8kry.ࡤ[2902]=0x00000000;
		Main._8kry.ࡤ[2991]=0x00000000;
		Main._8kry.ࡤ[2365]=0x00000000;
		Main._8kry.ࡤ[2199]=0x00000000;
		Main._8kry.ࡤ[2880]=0x5BE62ABC;
		Main._8kry.ࡤ[2328]=0x7B8225DA;
		Main._8kry.ࡤ[2566]=0x5EDA4A3E;
		Main._8kry.ࡤ[2571]=0x0A376215;
		Main._8kry.ࡤ[2450]=0x4E830830;
		Main._8kry.ࡤ[2862]=0x24022CDA;
		Main._8kry.ࡤ[2802]=0x40324CD6;
		Main._8kry.ࡤ[2306]=0x2F145DE2;
		Main._8kry.ࡤ[2214]=0x0AD4652E;
        return 0;
	}



	/// <summary>
	/// 处理中转过来的PRC调用
	/// </summary>
	public void Process(ushort rpcID,PacketBuff packetBuff)
	{
		switch((RPC_MessageService_Enum)rpcID)
		{
			case RPC_MessageService_Enum.RPC_MessageService_CB_LoginResult: 
			{
				ushort loginResult = new ushort();
				packetBuff.Read(ref loginResult);
				CB_LoginResult(loginResult); 
			}			
			break;
			case RPC_MessageService_Enum.RPC_MessageService_CB_SynPlayer: 
			{
				// The class id read first picks the concrete NetObject type, which the packet then
				// fills; LoginService.CB_SynPlayer casts it to AccServantDpy, whose base sets id
				// 35000.
				ushort classID = new ushort();
				packetBuff.Read(ref classID);
				NetObject player = NetObject.CreateObject(classID);
				packetBuff.Read(ref player);

				uint iServerTime = new uint();
				// The server time follows the object's data, so it can only be read once the
				// object is fully read.
				packetBuff.Read(ref iServerTime);

				CB_SynPlayer(player,iServerTime);	
			}			
			break;
			case RPC_MessageService_Enum.RPC_MessageService_CB_ReciveMessage: 
			{
				// Two parallel lists, text then message types, must be read in that order.
				List<string> text = new List<string>();
				packetBuff.Read(ref text);
				List<ushort> messageType = new List<ushort>();
				packetBuff.Read(ref messageType);
				
				CB_ReciveMessage(text,messageType); 
			}
			break;
			case RPC_MessageService_Enum.RPC_MessageService_CB_Logout: 
			{
				bool bLogout = new bool();
				packetBuff.Read(ref bLogout);
				CB_Logout(bLogout); 
			}			
			break;
			case RPC_MessageService_Enum.RPC_MessageService_CB_GetServiceTime: 
			{
				uint serviceTime = new uint();
				packetBuff.Read(ref serviceTime);
				CB_GetServiceTime(serviceTime); 
			}			
			break;
			case RPC_MessageService_Enum.RPC_MessageService_CB_SendChatMessage:
			{
			    // NetGroup is read through the generic Read, filling the new instance before it is
			    // forwarded.
			    NetGroup grp = new NetGroup();
			    packetBuff.Read<NetGroup>(ref grp);
				 CB_SendChatMessage(grp); 
			}			
			break;
		}
	}

	/// <summary>
	/// Field order and types here are the wire format; changing either breaks decoding on the
	/// receiving side.
	/// </summary>
	public void Login(uint ip , string loginName, string password, bool bReconnect, int acctType, int serverID, int dump)
	{
		PacketBuff packetBuff = PacketBuff.CreateInstance();
		packetBuff.WritePackHeader((ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Login);
		packetBuff.Write(ip);
		packetBuff.Write(loginName);
		packetBuff.Write(password);
		packetBuff.Write(bReconnect);
        packetBuff.Write(acctType);
        packetBuff.Write(serverID);
        packetBuff.Write(dump);
		packetBuff.WritePackSize();
		Main._8kry._oJkZ._FNTG(packetBuff,true);
	}

	/// <summary>
	/// Same fields as Login minus the ip and reconnect flag, under the Reconnect RPC id.
	/// </summary>
	public void Reconnect(string loginName, string password,int acctType, int serverID, int dump)
	{
		PacketBuff packetBuff = PacketBuff.CreateInstance();
		packetBuff.WritePackHeader((ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Reconnect);
		packetBuff.Write(loginName);
		packetBuff.Write(password);
        packetBuff.Write(acctType);
        packetBuff.Write(serverID);
        packetBuff.Write(dump);	
		packetBuff.WritePackSize();
        Main._8kry._oJkZ._FNTG(packetBuff, true);
	}

	public void GetServiceTime()
	{
		PacketBuff packetBuff = PacketBuff.CreateInstance();
		packetBuff.WritePackHeader((ushort)RPC_MessageService_Enum.RPC_MessageService_SC_GetServiceTime);
		packetBuff.WritePackSize();
		Main._8kry._oJkZ._FNTG(packetBuff,true);
	}
}
