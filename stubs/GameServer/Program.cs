// Stand-in for the game's server: the console program that starts the TCP game server and the HTTP part.
using System;
using System.IO;

namespace GameServerStub
{
	// The game's server stand-in on 127.0.0.1: the TCP game server and, when HttpServer.cs is part
	// of the project, the HTTP server (it implements StartHttp). Usage: GameServer [dataDir]
	public static partial class Program
	{
		public static void Main(string[] args)
		{
			string dataDir = args.Length > 0 ? args[0] : Path.Combine( AppContext.BaseDirectory, "data" );
			ServerSettings settings = ServerSettings.Load( dataDir );
			TcpGameServer tcp = new TcpGameServer( dataDir );
			tcp.Start( settings.tcpPort );
			StartHttp( settings, dataDir );
			tcp.RunConsole( Console.In );
			tcp.Stop();
		}

		static partial void StartHttp(ServerSettings settings, string dataDir);
	}
}
