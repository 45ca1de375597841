/*
 * Tests the client's packet layer and connection handling: PacketBuff reading and writing, sealing
 * with CRC and key, Huffman compression, NetGroup reading, rejection of bad socket frames, and
 * RPCNetMgr dispatch. Packet builds a framed packet and Received seals it and copies it into a
 * fresh buffer; RPCNetMgr.Open must then succeed before the body can be read. The later tests
 * drive the game itself against an in-process TcpGameServer. StartGame resets shared static state
 * and points the game at that server, LogIn waits for the player object, and StopGame undoes what
 * the test changed. Because the RPCNetMgr instance, Main's flags and TcpManager's send queue are
 * static, tests reset the parts they rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dradenia.Math;
using Dradenia.Network;
using GameServerStub;
using Xunit;

/// <summary>
/// xUnit never runs tests of one collection in parallel, which matters here because every test
/// touches the same engine and static game state.
/// </summary>
[Collection("Engine")]
public class NetworkTests
{
	// A packet as the wire has it: header and an empty context, body written by the caller.
	static PacketBuff Packet(ushort rpcId, Action<PacketBuff> body = null)
	{
		PacketBuff pb = new PacketBuff();
		// The first two bytes are reserved and the cursor starts after them; WritePackSize fills
		// them in once the body is written.
		pb.SetSize(2);
		pb.SetCursor(2);
		pb.m_Header.m_RPCID = rpcId;
		pb.Write<RPCHeader>(pb.m_Header);
		pb.Write<RPCContext>(new RPCContext());
		if (body != null) body(pb);
		// The size is written last so that it counts the body the caller added.
		pb.WritePackSize();
		return pb;
	}

	// The packet sealed (encrypt, CRC) and copied into a buffer of its size, as TcpManager reads it.
	static PacketBuff Received(PacketBuff sent, uint key = 0, bool seal = true)
	{
		if (seal) TcpManager.Seal(sent, key);
		// The copy is exactly the packet's size, so a read past the body runs out of data just as
		// it would on a received frame.
		PacketBuff pb = new PacketBuff(sent.GetSize());
		pb.SetData(sent.GetData(), sent.GetSize(), sent.GetSize());
		return pb;
	}

	[Fact]
	public void PacketBuffReadsBackEveryType()
	{
		PacketBuff pb = Packet(1, b =>
		{
			b.Write(true); b.Write((byte)7); b.Write((ushort)65000); b.Write(123456789u); b.Write((short)-3);
			b.Write(-70000); b.Write(-5L); b.Write(1.5f); b.Write(2.25); b.Write("héllo");
			b.Write(new List<string> { "a", null, "bc" }); b.Write(new List<ushort> { 1, 2 }); b.Write(new List<bool> { true, false });
			b.Write(new Dictionary<uint, int> { { 4, -4 } }); b.Write(new Dictionary<uint, string> { { 9, "nine" } });
			b.Write(new byte[] { 1, 2, 3 }); b.Write<RPCNetID>(new RPCNetID(3, 44)); b.Write<RPCMask>(new RPCMask(6));
			b.Write(new List<RPCNetID> { new RPCNetID(1, 2) });
		});
		PacketBuff r = Received(pb);
		// Open takes the key used in Received (0 here) and must succeed before any body value is
		// read.
		Assert.True(RPCNetMgr.Open(r, 0));
		bool bo = false; byte by = 0; ushort us = 0; uint ui = 0; short sh = 0; int i = 0; long l = 0; float f = 0; double d = 0; string s = null;
		r.Read(ref bo); r.Read(ref by); r.Read(ref us); r.Read(ref ui); r.Read(ref sh); r.Read(ref i); r.Read(ref l); r.Read(ref f); r.Read(ref d); r.Read(ref s);
		Assert.Equal((true, (byte)7, (ushort)65000, 123456789u, (short)-3, -70000, -5L, 1.5f, 2.25, "héllo"), (bo, by, us, ui, sh, i, l, f, d, s));
		List<string> ls = new List<string>(); List<ushort> lu = new List<ushort>(); List<bool> lb = new List<bool>();
		Dictionary<uint, int> di = new Dictionary<uint, int>(); Dictionary<uint, string> ds = new Dictionary<uint, string>();
		r.Read(ref ls); r.Read(ref lu); r.Read(ref lb); r.Read(ref di); r.Read(ref ds);
		// The null list entry comes back as an empty string, not as null.
		Assert.Equal(new[] { "a", "", "bc" }, ls); Assert.Equal(new ushort[] { 1, 2 }, lu); Assert.Equal(new[] { true, false }, lb);
		Assert.Equal(-4, di[4]); Assert.Equal("nine", ds[9]);
		byte[] bytes; r.Read(out bytes);
		RPCNetID id = new RPCNetID(); RPCMask mask = new RPCMask(); List<RPCNetID> ids = new List<RPCNetID>();
		r.Read<RPCNetID>(ref id); r.Read<RPCMask>(ref mask); r.Read<RPCNetID>(ref ids);
		Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
		Assert.Equal(new RPCNetID(3, 44), id);
		// The mask was built from 6, which is 2 plus 4, so those two bits read as updated and 1
		// does not.
		Assert.True(mask.IsUpdated(2) && mask.IsUpdated(4) && !mask.IsUpdated(1));
		Assert.Equal(new RPCNetID(1, 2), Assert.Single(ids));
	}

	[Fact]
	public void CountReadFromAShortPacketFails()
	{
		// The body holds only the four bytes of 1000u.
		PacketBuff r = Received(Packet(1, b => b.Write(1000u)));
		Assert.True(RPCNetMgr.Open(r, 0));
		List<int> list = new List<int>();
		// Read as a list, those bytes announce more elements than remain, and Read throws
		// ArgumentOutOfRangeException.
		Assert.Throws<ArgumentOutOfRangeException>(() => r.Read(ref list));
	}

	[Fact]
	public void CrcDetectsAChangedByte()
	{
		PacketBuff r = Received(Packet((ushort)RPC_MessageService_Enum.RPC_MessageService_CB_LoginResult, b => b.Write((ushort)0)));
		Assert.True(RPCNetMgr.Open(r, 0));
		// Flipping one bit of the last byte must make the CRC check in Open fail.
		r.GetData()[r.GetSize() - 1] ^= 0x10;
		Assert.False(RPCNetMgr.Open(r, 0));
		// The standard CRC-32 check: the nine ASCII digits give 0xCBF43926.
		Assert.Equal(0xCBF43926u, CRC.CRC32(System.Text.Encoding.ASCII.GetBytes("123456789"), 0, 9));
	}

	[Theory]
	[InlineData(0u)]
	[InlineData(0x12345678u)]
	public void EncryptAndDecryptRoundTrip(uint key)
	{
		PacketBuff pb = Packet((ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Login, b => b.Write("account name and password"));
		byte[] plain = (byte[])pb.GetData().Clone();
		PacketBuff r = Received(pb, key);
		// Past the prefix, the sealed bytes match the plain ones only when the key is 0; a nonzero
		// key must change them.
		Assert.Equal(key == 0, plain.AsSpan(MiddleFilter.PREFIX_SIZE, pb.GetSize() - MiddleFilter.PREFIX_SIZE).SequenceEqual(r.GetData().AsSpan(MiddleFilter.PREFIX_SIZE, pb.GetSize() - MiddleFilter.PREFIX_SIZE)));
		Assert.True(RPCNetMgr.Open(r, key));
		string s = null;
		r.Read(ref s);
		Assert.Equal("account name and password", s);
	}

	[Fact]
	public void CompressAndDecompressRoundTrip()
	{
		// These Huffman tables are static fields, so the finally block sets them back to null for
		// later tests.
		MiddleFilter.huffmanC_small_type_j = new AHuffman();
		MiddleFilter.huffmanD_small_type_j = new AHuffman();
		try
		{
			// The text is 503 characters, mostly runs of one letter, so Compress must make the
			// packet smaller.
			string text = new string('a', 300) + "bcd" + new string('e', 200);
			PacketBuff pb = Packet((ushort)RPC_MessageService_Enum.RPC_MessageService_CB_SendChatMessage, b => b.Write(text));
			ushort size = pb.GetSize();
			MiddleFilter.Compress(ref pb);
			Assert.True(pb.GetSize() < size);
			MiddleFilter.Decompress(ref pb);
			Assert.Equal(size, pb.GetSize());
			// The packet was never sealed, so it skips Open: the cursor goes straight to offset 22
			// and the text is read back.
			pb.SetCursor(22);
			string back = null;
			pb.Read(ref back);
			Assert.Equal(text, back);
		}
		finally
		{
			MiddleFilter.huffmanC_small_type_j = null;
			MiddleFilter.huffmanD_small_type_j = null;
		}
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(5000, 256)]
	[InlineData(40000, 3)]
	public void HuffmanDecodeInvertsEncode(int n, int symbols)
	{
		// Seeding with n keeps each case's data the same from run to run; symbols bounds the byte
		// values, from none to all 256.
		Random random = new Random(n);
		byte[] src = new byte[n];
		for (int i = 0; i < n; i++) src[i] = (byte)random.Next(symbols);
		AHuffman huffman = new AHuffman();
		Assert.Equal(61440, huffman.te.Length);
		// codeLen goes in as the buffer length, and Encode leaves it at the number of code bytes
		// that Decode is then given.
		byte[] code = new byte[n + 2 + 512]; ushort codeLen = (ushort)code.Length;
		huffman.Encode(src, (ushort)n, ref code, ref codeLen);
		byte[] back = new byte[n]; ushort backLen = (ushort)n;
		Assert.True(huffman.Decode(code, codeLen, ref back, ref backLen));
		Assert.Equal(src, back.AsSpan(0, backLen).ToArray());
		if (n > 3)
		{
			// Given only half of the code, Decode must report failure; this is skipped for inputs
			// of three bytes or fewer.
			Assert.False(huffman.Decode(code, (ushort)(codeLen / 2), ref back, ref backLen));
		}
	}

	[Fact]
	public void NetGroupReadsItsChildren()
	{
		PacketBuff pb = Packet((ushort)RPC_MessageService_Enum.RPC_MessageService_CB_SendChatMessage, b =>
		{
			// Group fields ahead of the children, ending with the child count 2 that GetCount
			// reports after the read.
			b.Write((ushort)40900); b.Write<RPCNetID>(new RPCNetID(3, 1)); b.Write<RPCMask>(new RPCMask()); b.Write((ushort)2);
			foreach (uint n in new uint[] { 71, 72 })
			{
				SGChat chat = new SGChat();
				chat.m_Instance = new RPCNetID(2, n);
				chat.m_InitMask = new RPCMask(2);
				chat.Write(b);
				b.Write("{\"n\":" + n + "}");
			}
		});
		PacketBuff r = Received(pb);
		Assert.True(RPCNetMgr.Open(r, 0));
		NetGroup group = new NetGroup();
		r.Read<NetGroup>(ref group);
		Assert.Equal(2, group.GetCount());
		Assert.Equal("{\"n\":72}", group.GetChild<SGChat>(1).json);
		// Reading the group registers each child under its m_Instance, so FindObject returns that
		// child until DestoryObject removes it.
		Assert.Same(group.GetChild(0), RPCNetMgr.GetInstance().FindObject(new RPCNetID(2, 71)));
		RPCNetMgr.GetInstance().DestoryObject(group.GetChild(0));
		Assert.Null(RPCNetMgr.GetInstance().FindObject(new RPCNetID(2, 71)));
	}

	[Theory]
	[InlineData(new byte[] { 3, 0 })]
	[InlineData(new byte[] { 0xFF, 0xFF })]
	[InlineData(new byte[] { 30, 0, 1, 2 })]
	public void ReadPacketRejectsBadFrames(byte[] bytes)
	{
		// Port 0 lets the system choose a free port, which is then read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		using (Socket client = new Socket(SocketType.Stream, ProtocolType.Tcp))
		{
			client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			using (Socket server = listener.AcceptSocket())
			{
				client.Send(bytes);
				// Shutting down the send side ends the stream, so ReadPacket meets a short or
				// oversized frame and throws instead of waiting for more.
				client.Shutdown(SocketShutdown.Send);
				Assert.ThrowsAny<Exception>(() => TcpManager.ReadPacket(server));
			}
		}
		listener.Stop();
	}

	/// <summary>
	/// A handler that records each rpc id, reads one string, and throws when that string is
	/// "throw".
	/// </summary>
	class Probe : NetObject
	{
		public List<ushort> calls = new List<ushort>();
		public override void Process(ushort rpc_id, PacketBuff rpc)
		{
			calls.Add(rpc_id);
			string json = null;
			rpc.Read(ref json);
			if (json == "throw") throw new InvalidOperationException("handler fault");
		}
	}

	static PacketBuff ToProbe(RPCNetID id, string json)
	{
		// The target id goes in ahead of the string; Probe reads only the string.
		return Received(Packet((ushort)RPC_Player_Enum.RPC_Player_CB_SendComman, b => { b.Write<RPCNetID>(id); b.Write(json); }));
	}

	[Fact]
	public void DispatchDropsBadCrcAndGoesOnAfterAFaultyHandler()
	{
		RPCNetMgr pump = RPCNetMgr.GetInstance();
		pump._m4x0();
		Probe probe = new Probe();
		RPCNetID id = new RPCNetID(9, 1);
		pump.AddObject(probe, id);
		// Changing the local id after AddObject must not move the probe: it is still found under
		// (9, 1).
		id.objId = 2;
		Assert.Same(probe, pump.FindObject(new RPCNetID(9, 1)));
		PacketBuff bad = ToProbe(new RPCNetID(9, 1), "bad");
		// Flipping the low bit of the last byte breaks the CRC of this one packet.
		bad.GetData()[bad.GetSize() - 1] ^= 1;
		pump.Enqueue(null, bad);
		pump.Enqueue(null, ToProbe(new RPCNetID(9, 1), "throw"));
		pump.Enqueue(null, ToProbe(new RPCNetID(9, 5), "nobody"));
		pump.Enqueue(null, ToProbe(new RPCNetID(9, 1), "ok"));
		pump._m4x0();
		// Two calls: the bad-CRC packet and the packet for the unregistered (9, 5) never reach
		// Process, while "throw" and "ok" both do, so a throwing handler does not stop the packets
		// after it.
		Assert.Equal(2, probe.calls.Count);
		pump.DestoryObject(probe);
	}

	[Fact]
	public void ConnectionClosedByUsIsQuietAndDropIsReported()
	{
		RPCNetMgr pump = RPCNetMgr.GetInstance();
		Main.flagBackToLogin = false;
		Probe probe = new Probe();
		pump.AddObject(probe, new RPCNetID(9, 3));
		TcpManager closed = new TcpManager();
		closed.SendToService();
		closed.__rN5();
		// __rN5 is called twice, and the second call must not throw.
		closed.__rN5();
		pump.Enqueue(closed, ToProbe(new RPCNetID(9, 3), "late"));
		// Neither the late packet nor the null entry from this connection may reach the probe or
		// set flagBackToLogin.
		pump.Enqueue(closed, null);
		pump._m4x0();
		Assert.Empty(probe.calls);
		Assert.False(Main.flagBackToLogin);
		// A null entry from a fresh TcpManager is what sets flagBackToLogin.
		pump.Enqueue(new TcpManager(), null);
		pump._m4x0();
		Assert.True(Main.flagBackToLogin);
		Main.flagBackToLogin = false;
		pump.DestoryObject(probe);
	}

	[Fact]
	public void PacketsLeftFromAClosedConnectionGoAfterTheNewLogin()
	{
		TcpGameServer server = new TcpGameServer();
		Main._8kry.serverPort = server.Start(0);
		RPCNetMgr.GetInstance().isRunning = true;
		// ClearSendQueue is a static call, so packets queued by earlier tests are cleared before
		// this one counts what arrives.
		TcpManager.ClearSendQueue();
		TcpManager conn = new TcpManager();
		try
		{
			conn._FNTG(Packet((ushort)RPC_Player_Enum.RPC_Player_SC_Heartbeat, b => b.Write<RPCNetID>(new RPCNetID(1, 1))), true);
			conn.SendToService();
			conn._amTa();
			Assert.True(SpinWait.SpinUntil(() => conn.ro, 5000));
			conn._FNTG(Packet((ushort)RPC_MessageService_Enum.RPC_MessageService_SC_GetServiceTime), true);
			conn.SendToService();
			TcpManager.ReSendOldQueue();
			conn.SendToService();
			Assert.True(SpinWait.SpinUntil(() => server.Received.Count == 2, 5000));
			// The server must receive GetServiceTime before the heartbeat that was queued first
			// and only sent again by ReSendOldQueue.
			Assert.Equal(new ushort[] { (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_GetServiceTime, (ushort)RPC_Player_Enum.RPC_Player_SC_Heartbeat }, server.Received.ToArray());
		}
		finally
		{
			conn.__rN5();
			server.Stop();
		}
	}

	// ---- the game's own classes against the in-process server ----

	internal static TcpGameServer StartGame(string name = "dev_test", string password = "test123")
	{
		Engine.StartLogin();
		// The server list comes over HTTP, which is not this server's part: stop asking for it.
		Main.panelSGLogin.StopAllCoroutines();
		// Any message box left by an earlier test is destroyed and the field cleared, because
		// BoxText treats a null field as no box.
		if (Main.messageBoxGo) UnityEngine.Object.Destroy(Main.messageBoxGo);
		Main.messageBoxGo = null;
		// Unity destroys objects only at the end of a frame, so one frame runs before the game is
		// used.
		Engine.Frames(1);
		RPCNetMgr.GetInstance()._m4x0();
		Main.inShowTimeOut = false;
		Main.flagBackToLogin = false;
		RPCNetMgr.GetInstance().isRunning = true;
		TcpManager.ClearSendQueue();
		TcpGameServer server = new TcpGameServer(System.IO.Path.Combine(AppContext.BaseDirectory, "data"));
		Main._8kry.serverIP = "127.0.0.1";
		// Start(0) returns the port the server bound, and the game is pointed at loopback on that
		// port.
		Main._8kry.serverPort = server.Start(0);
		// loginName and loginPassword are static non-public fields, so reflection sets the
		// credentials the login sends, including the wrong ones used by the refused-login cases.
		typeof(BratavanSDK).GetField("loginName", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, name);
		typeof(BratavanSDK).GetField("loginPassword", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, password);
		return server;
	}

	internal static void StopGame(TcpGameServer server)
	{
		Main._8kry._oJkZ.__rN5();
		server.Stop();
		TcpManager.ClearSendQueue();
		Main.inShowTimeOut = false;
		// The offline dialog sets timeScale to 0, so it is put back to 1 here.
		UnityEngine.Time.timeScale = 1f;
	}

	internal static AccServantDpy LogIn()
	{
		Main._qQQO();
		Assert.True(Engine.RunUntil(() => Main._8kry._AzBj != null));
		return Main._8kry._AzBj;
	}

	static string BoxText()
	{
		// Unity treats a destroyed object as false, so a box that is already gone also gives null.
		if (!Main.messageBoxGo) return null;
		MessageBox box = Main.messageBoxGo.GetComponent<MessageBox>();
		if (box) return box.labelContent.text;
		// A box carries either MessageBox or MessageBox2, and both expose labelContent.
		return Main.messageBoxGo.GetComponent<MessageBox2>().labelContent.text;
	}

	static void Click(string button)
	{
		// The button is a child of the box found by name, and its OnClick runs through
		// SendMessage.
		Main.messageBoxGo.transform.Find(button).gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void ConnectAndLogIn()
	{
		TcpGameServer server = StartGame();
		try
		{
			GameData.jm = long.MaxValue;
			AccServantDpy player = LogIn();
			Assert.True(Main.gPlayerConnected && Main._8kry._oJkZ.ro);
			Assert.True(player.m_Instance.IsValid());
			Assert.Same(player, RPCNetMgr.GetInstance().FindObject(player.m_Instance));
			Assert.True(System.Math.Abs(GameData.jm) < 2 * TimeSpan.TicksPerSecond);
			Assert.Null(BoxText());
		}
		finally { StopGame(server); }
	}

	[Theory]
	[InlineData("dev_test", "wrong", "MSG_CHAR_LOGIN_FAIL")]
	[InlineData("dev_banned", "test123", "MSG_LOGIN_ACCOUNT_BANNED")]
	public void RefusedLoginShowsWhyAndGoesBackToLogin(string name, string password, string text)
	{
		TcpGameServer server = StartGame(name, password);
		try
		{
			Main._qQQO();
			Assert.True(Engine.RunUntil(() => BoxText() != null));
			// The box must show _mIjp applied to the expected key.
			Assert.Equal(Main._8kry._mIjp(text), BoxText());
			Assert.Null(Main._8kry._AzBj);
			TcpManager refused = Main._8kry._oJkZ;
			Assert.True(refused.IsClosed);
			Click("ButtonOK");
			Engine.Frames(3);
			Assert.Equal("Login", UnityEngine.Application.loadedLevelName);
			Assert.NotSame(refused, Main._8kry._oJkZ);
			// After OK the Login scene is loaded again with a new connection, which is neither
			// closed nor ro.
			Assert.False(Main._8kry._oJkZ.IsClosed || Main._8kry._oJkZ.ro);
		}
		finally { StopGame(server); }
	}

	[Fact]
	public void LostConnectionOffersReconnect()
	{
		TcpGameServer server = StartGame();
		try
		{
			AccServantDpy first = LogIn();
			server.DropAll();
			Assert.True(Engine.RunUntil(() => BoxText() != null));
			Assert.Equal(Main._8kry._mIjp("MSG_OFFLINE_MSG"), BoxText());
			// While the offline box is up, timeScale is 0.
			Assert.Equal(0f, UnityEngine.Time.timeScale);
			Click("ButtonOK");
			Assert.True(Engine.RunUntil(() => Main._8kry._AzBj != first));
			// After OK a new player object arrives, with the same m_Instance as before.
			Assert.Equal(first.m_Instance, Main._8kry._AzBj.m_Instance);
			Assert.Equal(1f, UnityEngine.Time.timeScale);
		}
		finally { StopGame(server); }
	}

	[Fact]
	public void DataSyncTimeoutOffersReconnectOnce()
	{
		TcpGameServer server = StartGame();
		try
		{
			LogIn();
			// The wait allows up to 35 seconds for the box.
			Assert.True(Engine.RunUntil(() => BoxText() != null, 35f));
			Assert.Equal(Main._8kry._mIjp("MSG_OFFLINE_MSG"), BoxText());
			UnityEngine.GameObject box = Main.messageBoxGo;
			// Time goes on again (the game's scripts may resume it), but the wait is over.
			UnityEngine.Time.timeScale = 1f;
			// 930 more frames must pass without a second box replacing the first.
			Engine.Frames(31 * 30);
			Assert.Same(box, Main.messageBoxGo);
		}
		finally { StopGame(server); }
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HeartbeatKeepsTheConnectionOrTimesOut(bool answered)
	{
		TcpGameServer server = StartGame();
		try
		{
			LogIn();
			// Cleared, so that an offline box in this test can only come from the heartbeat
			// settings below.
			PanelDownloadAndLoading.waittingDataSynFromServer = false;
			Engine.Frames(3);
			server.AnswerHeartbeat = answered;
			Main.reConnectInterval = 10f;
			Main.reConnectTime = 5f;
			Main.waittingConnectTime = 10f;
			// The condition is never true, so this simply runs for six seconds.
			Engine.RunUntil(() => false, 6f);
			Assert.Contains((ushort)RPC_Player_Enum.RPC_Player_SC_Heartbeat, server.Received);
			Assert.Equal(answered, Main._8kry._oJkZ.ro);
			Assert.Equal(answered ? null : Main._8kry._mIjp("MSG_OFFLINE_MSG"), BoxText());
		}
		finally { Main.reConnectInterval = -1f; StopGame(server); }
	}

	[Fact]
	public void ReconnectButtonLogsInAgain()
	{
		TcpGameServer server = StartGame();
		try
		{
			AccServantDpy first = LogIn();
			UnityEngine.GameObject button = new UnityEngine.GameObject("ButtonReconnect");
			button.AddComponent<ButtonRecoonect>();
			button.SendMessage("OnClickReconnect");
			Assert.True(Engine.RunUntil(() => Main._8kry._AzBj != first));
			// Two logins: the first from LogIn and the second from the reconnect button.
			Assert.Equal(2, System.Linq.Enumerable.Count(server.Received, id => id == (ushort)RPC_MessageService_Enum.RPC_MessageService_SC_Login));
		}
		finally { StopGame(server); }
	}

	[Fact]
	public void KickShowsTheKickMessageAndNoOfflineDialog()
	{
		TcpGameServer server = StartGame();
		try
		{
			LogIn();
			// Kick returns 1 here, with one client logged in.
			Assert.Equal(1, server.Kick());
			Assert.True(Engine.RunUntil(() => BoxText() != null));
			Assert.Equal(Main._8kry._mIjp("MSG_RELOGIN_KICK"), BoxText());
			Engine.RunUntil(() => false, 1f);
			Assert.True(Main.inShowTimeOut);
			// A second later the box still carries MessageBox, and inShowTimeOut stays true.
			Assert.NotNull(Main.messageBoxGo.GetComponent<MessageBox>());
		}
		finally { StopGame(server); }
	}

	[Fact]
	public void CommandsReachTheServerAndChatComesBack()
	{
		TcpGameServer server = StartGame();
		try
		{
			// The network script, as the game's scripts bring it.
			System.Collections.Generic.List<string> notes = new System.Collections.Generic.List<string>();
			// Lines logged with the "note " prefix are collected, without the prefix, for the
			// assertions below.
			UnityEngine.Application.LogCallback note = (c, st, t) => { if (c.StartsWith("note ")) notes.Add(c.Substring(5)); };
			UnityEngine.Application.logMessageReceived += note;
			ForTestScript.gGo.SendMessage("testClass", "class ProcessNetwork { public GameObject gameObject; public DynScirptBehaviour _kXxW;"
				+ " void _ny8d(Hashtable r) { Debug.Log(\"note reply \" + r[\"func\"]); }"
				+ " void CB_SendChat(object a) { Debug.Log(\"note chat \" + ((Hashtable)a)[\"text\"]); } }");
			AccServantDpy player = LogIn();
			player.SendComman("{\"func\":7}");
			Assert.True(Engine.RunUntil(() => notes.Contains("reply 7")));
			player.SendComman("{\"func\":8,\"fail\":-3}");
			// A command carrying "fail":-3 must bring up a OneTipsBox, whose text is checked once
			// the command has reached the server.
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(OneTipsBox)).Length > 0));
			Assert.Equal("{\"func\":8,\"fail\":-3}", server.LastCommand);
			Assert.Equal(Main._8kry._mIjp("MSG_CB_SENDCOMMAN_ERROR3"), ((OneTipsBox)UnityEngine.Object.FindObjectsOfType(typeof(OneTipsBox)).FirstOrDefault()).labelTips.text);
			// PushChat returns 1 here, with one client logged in, and the script logs the chat
			// text.
			Assert.Equal(1, server.PushChat("hello"));
			Assert.True(Engine.RunUntil(() => notes.Contains("chat hello")));
			UnityEngine.Application.logMessageReceived -= note;
		}
		finally { StopGame(server); }
	}
}
