/*
 * Connections hand packets to Enqueue from any thread, and _m4x0 drains them on whatever thread
 * calls it. The lock is held only while taking an item, so handlers run outside it. Dispatch opens
 * each packet, sends message-service ids to the login service, and sends player and chat ids to
 * the net object registered under the RPCNetID that follows the context. A handler's exception is
 * logged and the pump goes on with the next packet.
 */
using System;
using System.Collections.Generic;

namespace Dradenia.Network
{
	// The receive pump (dispatches on the main thread) and the registry of net objects by
	// RPCNetID.
	public class RPCNetMgr
	{
		private static readonly RPCNetMgr instance = new RPCNetMgr();

		public bool isRunning = true;

		// A null packet marks its connection as dropped by the server.
		private readonly Queue<KeyValuePair<TcpManager, PacketBuff>> incoming = new Queue<KeyValuePair<TcpManager, PacketBuff>>();
		private readonly Dictionary<RPCNetID, NetObject> objects = new Dictionary<RPCNetID, NetObject>();

		public static RPCNetMgr GetInstance()
		{
			return instance;
		}

		public void Enqueue(TcpManager connection, PacketBuff packetBuff)
		{
			lock ( incoming )
			{
				incoming.Enqueue( new KeyValuePair<TcpManager, PacketBuff>( connection, packetBuff ) );
			}
		}

		public void _m4x0()
		{
			while ( true )
			{
				KeyValuePair<TcpManager, PacketBuff> item;
				lock ( incoming )
				{
					if ( incoming.Count == 0 )
					{
						return;
					}
					item = incoming.Dequeue();
				}
				TcpManager connection = item.Key;
				// Anything still queued for a closed connection is skipped, drop markers included.
				if ( connection != null && connection.IsClosed )
				{
					continue;
				}
				if ( item.Value == null )
				{
					// The drop is reported in queue order, after every packet that connection
					// queued before it.
					connection.OnDropped();
					continue;
				}
				try
				{
					// A packet with no connection is opened with key 0.
					Dispatch( item.Value, connection == null ? 0 : connection.key );
				}
				catch ( Exception e )
				{
					Logger.LogError( "RPC Error: RPCID=" + item.Value.m_Header.m_RPCID + " " + e );
				}
			}
		}

		// Header, CRC check, decrypt and context; the cursor is left at the body. False on a bad CRC.
		public static bool Open(PacketBuff packetBuff, uint key)
		{
			// The header is read from offset 2. The CRC is then checked before decryption, and the
			// cursor moves to PREFIX_SIZE, so the context is read from the decrypted bytes.
			packetBuff.SetCursor( 2 );
			packetBuff.Read<RPCHeader>( ref packetBuff.m_Header );
			if ( !MiddleFilter.IsValidCRC( packetBuff ) )
			{
				return false;
			}
			MiddleFilter.Decrypt( ref packetBuff, key );
			packetBuff.SetCursor( MiddleFilter.PREFIX_SIZE );
			packetBuff.Read<RPCContext>( ref packetBuff.m_Context );
			return true;
		}

		private void Dispatch(PacketBuff packetBuff, uint key)
		{
			if ( !Open( packetBuff, key ) )
			{
				Logger.LogWarning( "RPC Warning: CRC error, RPCID=" + packetBuff.m_Header.m_RPCID );
				return;
			}
			ushort id = packetBuff.m_Header.m_RPCID;
			if ( Enum.IsDefined( typeof( RPC_MessageService_Enum ), id ) )
			{
				Main._8kry._OKh5.Process( id, packetBuff );
			}
			else if ( Enum.IsDefined( typeof( RPC_Player_Enum ), id ) || Enum.IsDefined( typeof( RPC_SGChat_Enum ), id ) )
			{
				RPCNetID netId = new RPCNetID();
				// The target id is read right after the context, which leaves the cursor at the
				// arguments the object's Process reads.
				packetBuff.Read<RPCNetID>( ref netId );
				NetObject target = FindObject( netId );
				if ( target == null )
				{
					Logger.LogWarning( "RPC Warning: no object " + netId.srvId + "," + netId.objId + " for RPCID=" + id );
					return;
				}
				target.Process( id, packetBuff );
			}
			else
			{
				Logger.LogWarning( "RPC Warning: unknown RPCID=" + id );
			}
		}

		public NetObject FindObject(RPCNetID id)
		{
			NetObject found;
			return id != null && objects.TryGetValue( id, out found ) ? found : null;
		}

		public void AddObject(NetObject obj, RPCNetID id)
		{
			// The entry is keyed by a new RPCNetID built from the id's fields rather than by the
			// caller's instance; a later add with an equal key replaces the object.
			objects[new RPCNetID( id.srvId, id.objId )] = obj;
		}

		public void DestoryObject(NetObject obj)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws. Every id mapped to the object is removed.
			List<RPCNetID> keys = new List<RPCNetID>();
			foreach ( KeyValuePair<RPCNetID, NetObject> pair in objects )
			{
				if ( pair.Value == obj )
				{
					keys.Add( pair.Key );
				}
			}
			foreach ( RPCNetID k in keys )
			{
				objects.Remove( k );
			}
		}
	}
}
