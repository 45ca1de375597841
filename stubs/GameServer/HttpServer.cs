// Stand-in for the game's server: the HTTP part (the server-info and server-state documents and the asset files).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStub
{
	// The game server's HTTP part on 127.0.0.1: GET of the files in data/http/, that is the
	// server-info document (serverinfo.json, read by PanelSGLogin.CorGetServerInfo), the server-state
	// document (serverstate.json, read by CorCheckServerState) and the asset files the asset lines
	// name (assets/). In a .json file {httpPort} and {tcpPort} stand for the ports the servers listen
	// on. Put replaces a document (a test's own call).
	public class HttpServer
	{
		public Action<string> Log = line => Console.WriteLine( "[GameServer] " + line );
		// Every request's path, in arrival order.
		public readonly ConcurrentQueue<string> Requested = new ConcurrentQueue<string>();
		public int TcpPort;
		public int Port { get; private set; }

		private readonly string root;
		private readonly ConcurrentDictionary<string, string> documents = new ConcurrentDictionary<string, string>();
		private TcpListener listener;
		private volatile bool running;

		public HttpServer(string dataDir, int tcpPort)
		{
			root = Path.GetFullPath( Path.Combine( dataDir, "http" ) );
			TcpPort = tcpPort;
		}

		// Listens on 127.0.0.1; port 0 takes a free one. Returns the bound port.
		public int Start(int httpPort)
		{
			listener = new TcpListener( IPAddress.Loopback, httpPort );
			listener.Start();
			running = true;
			Port = ( (IPEndPoint)listener.LocalEndpoint ).Port;
			Thread accept = new Thread( AcceptLoop );
			accept.IsBackground = true;
			accept.Name = "GameServer http";
			accept.Start();
			Log( "HTTP on 127.0.0.1:" + Port + ", files in " + root );
			return Port;
		}

		public void Stop()
		{
			running = false;
			if ( listener != null )
			{
				listener.Stop();
			}
		}

		// Serves body at path (e.g. "/serverstate.json") instead of the file; null goes back to the file.
		public void Put(string path, string body)
		{
			if ( body == null )
			{
				string old;
				documents.TryRemove( path, out old );
			}
			else
			{
				documents[path] = body;
			}
		}

		// The text of a document as served: the file (or what Put gave) with the ports filled in.
		public string Document(string path)
		{
			string body;
			if ( !documents.TryGetValue( path, out body ) )
			{
				string file = FilePath( path );
				if ( file == null || !File.Exists( file ) )
				{
					return null;
				}
				body = File.ReadAllText( file );
			}
			return body.Replace( "{httpPort}", Port.ToString() ).Replace( "{tcpPort}", TcpPort.ToString() );
		}

		private string FilePath(string path)
		{
			string file = Path.GetFullPath( Path.Combine( root, path.TrimStart( '/' ) ) );
			return file.StartsWith( root + Path.DirectorySeparatorChar, StringComparison.Ordinal ) ? file : null;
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
				Thread serve = new Thread( () => Serve( socket ) );
				serve.IsBackground = true;
				serve.Start();
			}
		}

		private void Serve(Socket socket)
		{
			try
			{
				using ( NetworkStream stream = new NetworkStream( socket, true ) )
				{
					stream.ReadTimeout = 5000;
					string head = ReadHead( stream );
					string[] request = head == null ? new string[0] : head.Split( '\r' )[0].Split( ' ' );
					if ( request.Length < 2 )
					{
						return;
					}
					string method = request[0];
					string path = Uri.UnescapeDataString( request[1].Split( '?' )[0] );
					Requested.Enqueue( path );

					int status = 200;
					string type = "application/octet-stream";
					byte[] body = null;
					if ( method != "GET" && method != "HEAD" )
					{
						status = 405;
					}
					else if ( path.EndsWith( ".json", StringComparison.OrdinalIgnoreCase ) )
					{
						string text = Document( path );
						body = text == null ? null : Encoding.UTF8.GetBytes( text );
						type = "application/json; charset=utf-8";
					}
					else
					{
						string file = FilePath( path );
						body = file != null && File.Exists( file ) ? File.ReadAllBytes( file ) : null;
					}
					if ( status == 200 && body == null )
					{
						status = 404;
					}
					body = body ?? new byte[0];
					Log( "HTTP " + method + " " + path + " " + status );

					string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed";
					byte[] header = Encoding.ASCII.GetBytes( "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type
						+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" );
					stream.Write( header, 0, header.Length );
					if ( method != "HEAD" )
					{
						stream.Write( body, 0, body.Length );
					}
				}
			}
			catch ( Exception e )
			{
				Log( "HTTP connection ended: " + e.Message );
			}
		}

		// The request line and headers, up to the blank line (at most 16 KB).
		private static string ReadHead(Stream stream)
		{
			StringBuilder head = new StringBuilder();
			int b;
			while ( head.Length < 16384 && ( b = stream.ReadByte() ) >= 0 )
			{
				head.Append( (char)b );
				if ( head.Length >= 4 && head[head.Length - 1] == '\n' && head.ToString( head.Length - 4, 4 ) == "\r\n\r\n" )
				{
					return head.ToString();
				}
			}
			return head.Length > 0 ? head.ToString() : null;
		}
	}

	public static partial class Program
	{
		static partial void StartHttp(ServerSettings settings, string dataDir)
		{
			new HttpServer( dataDir, settings.tcpPort ).Start( settings.httpPort );
		}
	}
}
