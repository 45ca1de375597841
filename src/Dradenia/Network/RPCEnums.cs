namespace Dradenia.Network
{
	// RPC ids, shared by the client and the server stand-in. Each id is one of those the
	// RegisterRpcHashes tables register (in their order); 2862, 2802, 2306, 2214, 35037 and 38995
	// are registered too but nothing in the client calls or handles them.
	public enum RPC_MessageService_Enum : ushort
	{
		RPC_MessageService_CB_LoginResult = 2902,
		RPC_MessageService_CB_SynPlayer = 2991,
		RPC_MessageService_CB_ReciveMessage = 2365,
		RPC_MessageService_CB_Logout = 2199,
		RPC_MessageService_CB_GetServiceTime = 2880,
		RPC_MessageService_CB_SendChatMessage = 2328,
		RPC_MessageService_SC_Login = 2566,
		RPC_MessageService_SC_Reconnect = 2571,
		RPC_MessageService_SC_GetServiceTime = 2450,
	}

	public enum RPC_Player_Enum : ushort
	{
		RPC_Player_CB_SendComman = 39867,
		RPC_Player_CB_Heartbeat = 39256,
		RPC_Player_SC_SendComman = 35595,
		RPC_Player_SC_Heartbeat = 39461,
	}

	public enum RPC_SGChat_Enum : ushort
	{
		RPC_SGChat_UP_STATE = 40953,
	}
}
