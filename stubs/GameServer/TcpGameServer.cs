// Stand-in for the game's server: the TCP game server (logins from the accounts file, service time, player sync, heartbeat, commands, chat push, kick).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Dradenia.Network;

namespace GameServerStub
{
	// The game server's TCP part: the packet format and RPC ids of Dradenia.Network (the game's own
	// PacketBuff, MiddleFilter and enums), logins from data/accounts.csv, the player's command
	// channel, and pushes of chat and kick.
	public class TcpGameServer
	{
		public enum LoginResult : ushort { Success = 0, WrongPassword = 2, NoAccount = 3, Banned = 15 }

		public class Account
		{
			public string name, password;
			public bool banned;
		}

		private class Session
		{
			public Socket socket;
			public string account;
			public bool loggedIn, synced, kicked;
			public RPCNetID player;
		}

		public Action<string> Log = line => Console.WriteLine( "[GameServer] " + line );
		public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		// The JSON of the last SC_SendComman, for a look from tests or the console.
		public string LastCommand;
		// Every valid request's RPC id, in arrival order.
		public readonly System.Collections.Concurrent.ConcurrentQueue<ushort> Received = new System.Collections.Concurrent.ConcurrentQueue<ushort>();
		// False leaves SC_Heartbeat unanswered, so the client's heartbeat timeout can be tried.
		public bool AnswerHeartbeat = true;

		private TcpListener listener;
		private readonly List<Session> sessions = new List<Session>();
		// Each account keeps its player RPCNetID {1, n} across logins.
		private readonly Dictionary<string, uint> playerIds = new Dictionary<string, uint>();
		private uint nextChat;
		private volatile bool running;

		public TcpGameServer(string dataDir = null)
		{
			string path = dataDir == null ? null : Path.Combine( dataDir, "accounts.csv" );
			if ( path != null && File.Exists( path ) )
			{
				foreach ( string line in File.ReadAllLines( path ) )
				{
					string[] cells = line.Split( ',' );
					if ( cells.Length >= 2 && cells[0].Trim() != "name" && cells[0].Trim().Length > 0 )
					{
						AddAccount( cells[0].Trim(), cells[1].Trim(), cells.Length > 2 && ( cells[2].Trim() == "1" || cells[2].Trim().ToLowerInvariant() == "true" ) );
					}
				}
			}
		}

		public void AddAccount(string name, string password, bool banned = false)
		{
			accounts[name] = new Account { name = name, password = password, banned = banned };
		}

		public int SessionCount
		{
			get { lock ( sessions ) { return sessions.Count; } }
		}

		// Listens on 127.0.0.1; port 0 takes a free one. Returns the bound port.
		public int Start(int tcpPort)
		{
			listener = new TcpListener( IPAddress.Loopback, tcpPort );
			listener.Start();
			running = true;
			int port = ( (IPEndPoint)listener.LocalEndpoint ).Port;
			Thread accept = new Thread( AcceptLoop );
			accept.IsBackground = true;
			accept.Name = "GameServer accept";
			accept.Start();
			Log( "TCP on 127.0.0.1:" + port + ", " + accounts.Count + " accounts" );
			return port;
		}

		public void Stop()
		{
			running = false;
			if ( listener != null )
			{
				listener.Stop();
			}
			DropAll();
		}

		// Closes every connection at once, as a lost network would.
		public void DropAll()
		{
			foreach ( Session s in Snapshot( false ) )
			{
				s.socket.Close();
			}
		}

		// Pushes one chat group (class 40900) with an SGChat child per JSON text to every player.
		public int PushChatJson(params string[] jsons)
		{
			List<Session> targets = Snapshot( true );
			foreach ( Session s in targets )
			{
				PacketBuff pb = Begin( RPC_MessageService_Enum.RPC_MessageService_CB_SendChatMessage );
				pb.Write( (ushort)40900 );
				pb.Write<RPCNetID>( new RPCNetID( 3, 1 ) );
				pb.Write<RPCMask>( new RPCMask() );
				pb.Write( (ushort)jsons.Length );
				foreach ( string json in jsons )
				{
					SGChat chat = new SGChat();
					chat.m_Instance = new RPCNetID( 2, Interlocked.Increment( ref nextChat ) );
					chat.m_InitMask = new RPCMask( 0x0002 );
					chat.Write( pb );
					pb.Write( json );
				}
				Send( s, pb );
			}
			Log( "chat pushed to " + targets.Count + " player(s)" );
			return targets.Count;
		}

		public int PushChat(string text)
		{
			JsonObject chat = new JsonObject { ["name"] = "GM", ["text"] = text, ["time"] = Now() };
			return PushChatJson( chat.ToJsonString( Relaxed ) );
		}

		// CB_Logout to the players (all, or one account), then the server ends their connection.
		public int Kick(string account = null)
		{
			int count = 0;
			foreach ( Session s in Snapshot( true ) )
			{
				if ( account != null && s.account != account )
				{
					continue;
				}
				PacketBuff pb = Begin( RPC_MessageService_Enum.RPC_MessageService_CB_Logout );
				pb.Write( true );
				Send( s, pb );
				s.kicked = true;
				try
				{
					s.socket.Shutdown( SocketShutdown.Send );
				}
				catch ( Exception )
				{
				}
				count++;
			}
			Log( "kicked " + count + " player(s)" );
			return count;
		}

		// Console commands: chat <text>, kick [account], drop, list, quit.
		public void RunConsole(TextReader input)
		{
			Log( "commands: chat <text> | kick [account] | drop | list | quit" );
			string line;
			while ( ( line = input.ReadLine() ) != null )
			{
				line = line.Trim();
				string arg = line.IndexOf( ' ' ) > 0 ? line.Substring( line.IndexOf( ' ' ) + 1 ).Trim() : null;
				string cmd = arg == null ? line : line.Substring( 0, line.IndexOf( ' ' ) );
				switch ( cmd )
				{
					case "chat": PushChat( arg ?? string.Empty ); break;
					case "kick": Kick( arg ); break;
					case "drop": DropAll(); Log( "dropped all connections" ); break;
					case "list":
						foreach ( Session s in Snapshot( false ) )
						{
							Log( s.socket.RemoteEndPoint + " " + ( s.account ?? "-" ) + ( s.synced ? " playing" : "" ) );
						}
						break;
					case "quit": case "exit": return;
					case "": break;
					default: Log( "unknown command: " + line ); break;
				}
			}
			while ( running )
			{
				Thread.Sleep( 500 );
			}
		}

		private List<Session> Snapshot(bool playersOnly)
		{
			lock ( sessions )
			{
				return sessions.FindAll( s => !playersOnly || ( s.synced && !s.kicked ) );
			}
		}

		private void AcceptLoop()
		{
			while ( running )
			{
				Socket socket;
				try
				{
					socket = listener.AcceptSocket();
				}
				catch ( Exception )
				{
					return;
				}
				socket.NoDelay = true;
				Session s = new Session { socket = socket };
				lock ( sessions )
				{
					sessions.Add( s );
				}
				Thread t = new Thread( () => Serve( s ) );
				t.IsBackground = true;
				t.Name = "GameServer " + socket.RemoteEndPoint;
				t.Start();
			}
		}

		private void Serve(Session s)
		{
			Log( "connected: " + s.socket.RemoteEndPoint );
			try
			{
				PacketBuff pb;
				while ( ( pb = TcpManager.ReadPacket( s.socket ) ) != null )
				{
					if ( !RPCNetMgr.Open( pb, 0 ) )
					{
						Log( "CRC error, RPCID=" + pb.m_Header.m_RPCID );
						continue;
					}
					Received.Enqueue( pb.m_Header.m_RPCID );
					if ( !s.kicked )
					{
						Handle( s, pb.m_Header.m_RPCID, pb );
					}
				}
			}
			catch ( Exception e )
			{
				if ( running )
				{
					Log( "connection ended: " + e.Message );
				}
			}
			lock ( sessions )
			{
				sessions.Remove( s );
			}
			s.socket.Close();
			Log( "closed: " + ( s.account ?? "no login" ) );
		}

		private void Handle(Session s, ushort id, PacketBuff pb)
		{
			switch ( id )
			{
				case (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Login:
				case (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Reconnect:
				{
					uint ip = 0;
					bool reconnect = false;
					string name = null, password = null;
					if ( id == (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Login )
					{
						pb.Read( ref ip );
					}
					pb.Read( ref name );
					pb.Read( ref password );
					LoginResult result = CheckLogin( name, password );
					Log( "login " + name + ": " + result );
					s.account = name;
					s.loggedIn = result == LoginResult.Success;
					PacketBuff reply = Begin( RPC_MessageService_Enum.RPC_MessageService_CB_LoginResult );
					reply.Write( (ushort)result );
					Send( s, reply );
					break;
				}
				case (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_GetServiceTime:
				{
					if ( !s.loggedIn )
					{
						Log( "SC_GetServiceTime before a login: ignored" );
						break;
					}
					uint now = Now();
					PacketBuff time = Begin( RPC_MessageService_Enum.RPC_MessageService_CB_GetServiceTime );
					time.Write( now );
					Send( s, time );
					lock ( playerIds )
					{
						uint objId;
						if ( !playerIds.TryGetValue( s.account, out objId ) )
						{
							objId = (uint)playerIds.Count + 1;
							playerIds[s.account] = objId;
						}
						s.player = new RPCNetID( 1, objId );
					}
					AccServantDpy player = new AccServantDpy();
					player.m_Instance = s.player;
					PacketBuff syn = Begin( RPC_MessageService_Enum.RPC_MessageService_CB_SynPlayer );
					player.Write( syn );
					syn.Write( now );
					Send( s, syn );
					s.synced = true;
					break;
				}
				case (ushort)RPC_Player_Enum.RPC_Player_SC_Heartbeat:
				{
					RPCNetID target = new RPCNetID();
					pb.Read<RPCNetID>( ref target );
					if ( !AnswerHeartbeat )
					{
						break;
					}
					PacketBuff beat = Begin( RPC_Player_Enum.RPC_Player_CB_Heartbeat );
					beat.Write<RPCNetID>( target );
					Send( s, beat );
					break;
				}
				case (ushort)RPC_Player_Enum.RPC_Player_SC_SendComman:
				{
					RPCNetID target = new RPCNetID();
					string json = null;
					pb.Read<RPCNetID>( ref target );
					pb.Read( ref json );
					LastCommand = json;
					string answer = Answer( json );
					Log( "command " + json + " -> " + answer );
					PacketBuff reply = Begin( RPC_Player_Enum.RPC_Player_CB_SendComman );
					reply.Write<RPCNetID>( target );
					reply.Write( answer );
					Send( s, reply );
					break;
				}
				default:
					Log( "unhandled RPCID=" + id );
					break;
			}
		}

		public LoginResult CheckLogin(string name, string password)
		{
			Account a;
			if ( name == null || !accounts.TryGetValue( name, out a ) )
			{
				return LoginResult.NoAccount;
			}
			if ( a.password != password )
			{
				return LoginResult.WrongPassword;
			}
			return a.banned ? LoginResult.Banned : LoginResult.Success;
		}

		// {"ret":0,"func":<the request's func>}; a negative func, or a "fail" key (its value when
		// negative), answers ret < 0; JSON that does not parse answers ret -1.
		public static string Answer(string json)
		{
			JsonObject request = null;
			try
			{
				request = JsonNode.Parse( json ) as JsonObject;
			}
			catch ( JsonException )
			{
			}
			int ret = request == null ? -1 : 0;
			JsonNode func = request == null ? null : request["func"];
			int number;
			if ( func is JsonValue && ( (JsonValue)func ).TryGetValue( out number ) && number < 0 )
			{
				ret = number;
			}
			if ( request != null && request.ContainsKey( "fail" ) )
			{
				JsonValue fail = request["fail"] as JsonValue;
				ret = fail != null && fail.TryGetValue( out number ) && number < 0 ? number : -1;
			}
			JsonObject reply = new JsonObject { ["ret"] = ret };
			if ( func != null )
			{
				reply["func"] = func.DeepClone();
			}
			return reply.ToJsonString( Relaxed );
		}

		private static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private static uint Now()
		{
			return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// A packet with the header and an empty context; PacketBuff.WritePackHeader needs the client's Main.
		private static PacketBuff Begin(Enum rpc)
		{
			PacketBuff pb = new PacketBuff();
			pb.SetSize( 2 );
			pb.SetCursor( 2 );
			pb.m_Header.m_Reserved = 0;
			pb.m_Header.m_RPCID = Convert.ToUInt16( rpc );
			pb.Write<RPCHeader>( pb.m_Header );
			pb.Write<RPCContext>( new RPCContext() );
			return pb;
		}

		private void Send(Session s, PacketBuff pb)
		{
			pb.WritePackSize();
			TcpManager.Seal( pb, 0 );
			try
			{
				lock ( s )
				{
					s.socket.Send( pb.GetData(), 0, pb.GetSize(), SocketFlags.None );
				}
			}
			catch ( Exception e )
			{
				Log( "send failed: " + e.Message );
			}
		}
	}
}
