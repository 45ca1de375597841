/*
 * Keeps one TCP connection per instance. _amTa creates the socket and starts a background thread,
 * where Run connects and passes each received packet, and finally a null on loss, to RPCNetMgr.
 * The main thread seals and sends the shared static queue in SendToService. stateLock orders the
 * state changes made by connect, loss and __rN5; once closed is set, the other paths stop acting.
 * Packets queued while no connection is usable move to oldQueue and wait for ReSendOldQueue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Dradenia.Network
{
	// The TCP connection to the game server. Packets are u16-framed; a background thread reads
	// them for RPCNetMgr, the main thread sends the static queue.
	public class TcpManager
	{
		/// <summary>
		/// Static, so every TcpManager instance shares one queue; the list itself is also the lock
		/// for both queues.
		/// </summary>
		private static readonly List<PacketBuff> sendQueue = new List<PacketBuff>();
		// Packets left unsent when a connection closed, sent again after the next login.
		private static readonly List<PacketBuff> oldQueue = new List<PacketBuff>();

		// Ready for use (no key exchange here: set on connect, with key 0).
		public bool ro;
		public uint key;

		private Socket socket;
		private volatile bool connected;
		private volatile bool closed;
		/// <summary>
		/// Guards socket, closed, connected and ro changes; the volatile flags are still read
		/// without it.
		/// </summary>
		private readonly object stateLock = new object();

		public bool IsClosed { get { return closed; } }

		public void _amTa()
		{
			lock ( stateLock )
			{
				// An instance connects at most once: after __rN5, or after a failed connect
				// (socket stays set), this returns early.
				if ( closed || socket != null )
				{
					return;
				}
				socket = new Socket( SocketType.Stream, ProtocolType.Tcp );
				socket.NoDelay = true;
			}
			string ip = Main._8kry.serverIP;
			int port = Main._8kry.serverPort;
			Thread thread = new Thread( () => Run( ip, port ) );
			thread.IsBackground = true;
			thread.Name = "TcpManager " + ip + ":" + port;
			thread.Start();
		}

		private void Run(string ip, int port)
		{
			Socket s = socket;
			try
			{
				s.Connect( ip, port );
			}
			catch ( Exception e )
			{
				Logger.LogWarning( "TcpManager: connect to " + ip + ":" + port + " failed: " + e.Message );
				return;
			}
			lock ( stateLock )
			{
				if ( closed )
				{
					return;
				}
				connected = true;
				// Packets queued before the connection existed are moved aside too, so they are
				// not sent until ReSendOldQueue.
				KeepUnsent();
				key = 0;
				ro = true;
				Main.gPlayerConnected = true;
			}
			Logger.LogInfo( "TcpManager: connected to " + ip + ":" + port );
			try
			{
				while ( RPCNetMgr.GetInstance().isRunning && !closed )
				{
					PacketBuff pb = ReadPacket( s );
					if ( pb == null )
					{
						break;
					}
					RPCNetMgr.GetInstance().Enqueue( this, pb );
				}
			}
			catch ( Exception e )
			{
				if ( !closed )
				{
					Logger.LogWarning( "TcpManager: read failed: " + e.Message );
				}
			}
			// If __rN5 already ran, it has done the cleanup, and no drop is reported.
			lock ( stateLock )
			{
				if ( closed )
				{
					return;
				}
				connected = false;
				ro = false;
				KeepUnsent();
			}
			s.Close();
			if ( RPCNetMgr.GetInstance().isRunning )
			{
				// The null packet marks the loss in the packet stream, behind the packets already
				// enqueued.
				RPCNetMgr.GetInstance().Enqueue( this, null );
			}
		}

		// Main thread, in packet order: the server dropped this connection.
		internal void OnDropped()
		{
			if ( closed )
			{
				return;
			}
			Logger.LogWarning( "TcpManager: connection lost" );
			Main.gPlayerConnected = false;
			Main.flagBackToLogin = true;
		}

		// Close; idempotent, safe on an unconnected connection.
		public void __rN5()
		{
			Socket s;
			lock ( stateLock )
			{
				if ( closed )
				{
					return;
				}
				// Setting closed first makes Run skip its warning and drop report when the socket
				// close below breaks its Receive.
				closed = true;
				connected = false;
				ro = false;
				s = socket;
			}
			Main.gPlayerConnected = false;
			KeepUnsent();
			if ( s != null )
			{
				try
				{
					// Shutdown throws on a socket that never connected; that is ignored and Close
					// still runs.
					s.Shutdown( SocketShutdown.Both );
				}
				catch ( Exception )
				{
				}
				s.Close();
			}
		}

		public void _FNTG(PacketBuff packetBuff, bool flag)
		{
			lock ( sendQueue )
			{
				sendQueue.Add( packetBuff );
			}
		}

		public void SendToService()
		{
			// Nothing is lost while not ready; packets stay queued.
			if ( !connected || !ro || closed )
			{
				return;
			}
			lock ( sendQueue )
			{
				int sent = 0;
				try
				{
					for ( ; sent < sendQueue.Count; sent++ )
					{
						PacketBuff pb = sendQueue[sent];
						Seal( pb, key );
						try
						{
							socket.Send( pb.GetData(), 0, pb.GetSize(), SocketFlags.None );
						}
						catch ( Exception )
						{
							// Restores the body so the packet can be sealed again on a later
							// attempt.
							MiddleFilter.Decrypt( ref pb, key );
							throw;
						}
						if ( pb.m_bGarbageEnable )
						{
							PacketBuff.ReleaseInstance( pb );
						}
					}
				}
				catch ( Exception e )
				{
					Logger.LogWarning( "TcpManager: send failed: " + e.Message );
					socket.Close();
				}
				// Removes only the packets that were sent; the failed one and those after it stay
				// queued. Example: a failure at index 2 of 5 removes 2 and keeps 3.
				sendQueue.RemoveRange( 0, sent );
			}
		}

		public static void ClearSendQueue()
		{
			lock ( sendQueue )
			{
				sendQueue.Clear();
				oldQueue.Clear();
			}
		}

		public static void ReSendOldQueue()
		{
			lock ( sendQueue )
			{
				// Old packets go after any queued since, so they are sent last.
				sendQueue.AddRange( oldQueue );
				oldQueue.Clear();
			}
		}

		// Whatever is queued now belongs to no open connection: it waits for ReSendOldQueue.
		private static void KeepUnsent()
		{
			lock ( sendQueue )
			{
				oldQueue.AddRange( sendQueue );
				sendQueue.Clear();
			}
		}

		// Encrypt, then the CRC over RPCID and body.
		public static void Seal(PacketBuff packetBuff, uint key)
		{
			MiddleFilter.Encrypt( ref packetBuff, key );
			MiddleFilter.UpdateCRC( ref packetBuff );
		}

		// One u16-framed packet in a buffer of its size; null at a clean end of stream.
		public static PacketBuff ReadPacket(Socket s)
		{
			byte[] head = new byte[2];
			if ( !ReadAll( s, head, 0, 2, true ) )
			{
				return null;
			}
			// The size includes these 2 header bytes and is read in the machine's byte order.
			ushort size = BitConverter.ToUInt16( head, 0 );
			// A bad size throws, and Run then treats the connection as lost.
			if ( size < MiddleFilter.PREFIX_SIZE || size > PacketBuff.BUFFER_SIZE_DEFAULT )
			{
				throw new InvalidDataException( "bad packet size " + size );
			}
			PacketBuff pb = new PacketBuff( size );
			byte[] data = pb.GetData();
			data[0] = head[0];
			data[1] = head[1];
			// With endAllowed false, this either fills the buffer or throws. Example: size 10
			// reads 8 more bytes.
			ReadAll( s, data, 2, size - 2, false );
			pb.SetSize( size );
			return pb;
		}

		private static bool ReadAll(Socket s, byte[] data, int offset, int count, bool endAllowed)
		{
			int done = 0;
			while ( done < count )
			{
				int n = s.Receive( data, offset + done, count - done, SocketFlags.None );
				if ( n <= 0 )
				{
					// Only an end at a packet boundary counts as a clean end.
					if ( endAllowed && done == 0 )
					{
						return false;
					}
					throw new EndOfStreamException( "connection closed inside a packet" );
				}
				done += n;
			}
			return true;
		}
	}
}
