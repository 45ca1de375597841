/*
 * Exercises the login front end from start to sign-in against the GameServerStub HTTP and TCP
 * servers: server info, server list, asset download, SDK sign-in and the account forms. xUnit
 * builds the class anew for each test, so every test runs its own pair of servers reading the data
 * folder, and Dispose stops them. StartLogin resets the world through Engine.StartLogin, points
 * the game at this instance's server-info URL with a test account, and pumps frames with Wait
 * until the main panel shows. Tests click buttons by path or component, then read panels,
 * PlayerPrefs, http.Requested and the server log collected in serverLog.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GameServerStub;
using UnityEngine;
using Xunit;

// The login front end against the server stand-in (HTTP and TCP on free ports of 127.0.0.1).
[Collection("Engine")]
public class LoginTests : IDisposable
{
	/// <summary>
	/// Both servers serve the content of the data folder beside the test binaries.
	/// </summary>
	static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
	readonly TcpGameServer tcp = new TcpGameServer(Data);
	readonly HttpServer http;
	/// <summary>
	/// The servers' log lines arrive here through Enqueue; a ConcurrentQueue allows adding and
	/// reading from different threads.
	/// </summary>
	readonly ConcurrentQueue<string> serverLog = new ConcurrentQueue<string>();

	public LoginTests()
	{
		// Port 0 lets the system pick a free port; tcp.Start's result is handed to the HTTP
		// server, and tests later compare http.TcpPort with the port the game ends up using.
		tcp.Log = serverLog.Enqueue;
		http = new HttpServer(Data, tcp.Start(0)) { Log = serverLog.Enqueue };
		http.Start(0);
	}

	/// <summary>
	/// xUnit calls Dispose after each test, so the world is reset and both servers are stopped
	/// before the next test builds its own.
	/// </summary>
	public void Dispose()
	{
		Engine.Reset();
		http.Stop();
		tcp.Stop();
	}

	string Url(string path) { return "http://127.0.0.1:" + http.Port + path; }

	// A new process on the Login scene, pointed at this test's server, until the server info is in.
	PanelSGLogin StartLogin(Action prefs = null, string serverInfoUrl = null)
	{
		// These settings run inside Engine.Reset before the scene loads: this instance's
		// server-info URL, cleared SDK statics and the account test / test123 / dev / 1, which the
		// server later logs as dev_test.
		Engine.StartLogin(() =>
		{
			Main._8kry._BZDG("ServerInfoURL", serverInfoUrl ?? Url("/serverinfo.json"));
			SetStatic(typeof(Main), "lastShowMessageTime", 0f);
			SetStatic(typeof(BratavanSDK), "loginName", string.Empty);
			SetStatic(typeof(BratavanSDK), "isClickLogin", false);
			UserSystem.loginedAccountLvAndHeadicon.Clear();
			SignInSdk.SetAccount("test", "test123", "dev", 1);
			if (prefs != null) prefs();
		});
		PanelSGLogin login = Main.panelSGLogin;
		// First wait until the version label is filled from the server info or a box came up
		// instead, then until the main panel is active.
		Assert.True(Wait(() => login.verNew.text.Length > 0 || Main.messageBoxGo != null));
		Assert.True(Engine.RunUntil(() => login.panelMainGo.activeSelf));
		return login;
	}

	static void SetStatic(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	// Frames paced nearer real time than Engine.RunUntil, for waits on the network (the game times
	// its own waits in game seconds).
	static bool Wait(Func<bool> condition, float gameSeconds = 20f)
	{
		// Each frame sleeps 10 ms rather than the 2 ms of Engine.RunUntil, so 20 game seconds, 600
		// frames, give the servers at least 6 s of real time.
		for (float t = 0; t < gameSeconds && !condition(); t += Engine.Step)
		{
			Player.Frame(Engine.Step);
			System.Threading.Thread.Sleep(10);
		}
		return condition();
	}

	static string T(string key) { return Main._8kry._mIjp(key); }
	static void Click(string path) { GameObject.Find(path).SendMessage("OnClick"); }
	static void Click(Component c) { c.gameObject.SendMessage("OnClick"); }
	static string Box() { return Main.messageBoxGo == null ? null : Main.messageBoxGo.transform.Find("Content").GetComponent<UILabel>().text; }
	static string Tip()
	{
		// Without true only active tips count, and the last one found is taken as the newest.
		OneTipsBox[] tips = GameObject.Find("LoginUIRoot").GetComponentsInChildren<OneTipsBox>();
		return tips.Length == 0 ? null : tips[tips.Length - 1].labelTips.text;
	}
	static int[] Rows(PanelServerList list)
	{
		// Each row's id label is the number followed by the suffix T gives for
		// MSG_LOGIN_SERVER_AREA, which is cut off before parsing; for example a row for 12 parses
		// back to 12, and the ids come back sorted.
		return list.gridServerInfo.GetComponentsInChildren<OneServerInfo>().Select(r => int.Parse(r.labelId.text.Replace(T("MSG_LOGIN_SERVER_AREA"), ""))).OrderBy(i => i).ToArray();
	}

	// The login screen.
	[Theory]
	[InlineData(0, 2, "烈焰")]
	[InlineData(12, 12, "雷霆")]
	public void LoginScreenShowsTheServerInfoAndSelectsTheLastOrARecommendedServer(int lastId, int selectedId, string name)
	{
		// The saved last server is set before the scene starts: with 0 the login falls back to
		// server 2 named 烈焰, with 12 it keeps 12 named 雷霆.
		PanelSGLogin login = StartLogin(() => PlayerPrefs.SetInt("sgLastLoginServerId", lastId));

		Assert.Null(Main.goWaitting);
		// The served info lists servers 1, 2, 3, 11 and 12; later tests rely on 3 being closed and
		// 12 being named 雷霆.
		Assert.Equal(new[] { 1, 2, 3, 11, 12 }, Main._8kry.gServerList.Keys.OrderBy(i => i).ToArray());
		Assert.Equal("1.0.0", login.verNew.text);
		Assert.StartsWith("欢迎", login.notice.text);
		Assert.True(login.noticeGo.activeSelf);
		Assert.Equal(name, login.selectServerName.text);
		Assert.Equal(selectedId + T("MSG_LOGIN_SERVER_AREA"), login.selectServerPrefixName.text);
		Assert.Equal(selectedId, Main._8kry._0IoU);
		Assert.Equal(http.TcpPort, Main._8kry.serverPort);
		Assert.Equal(Url("/serverstate.json"), Main._8kry.serverStateURL);
		// Two Login asset entries come from the server info, and only loading_logo2.jpg among them
		// is marked versioned.
		Assert.Equal(2, PanelSGLogin.abContents[ResourceManager.PackageType.Login].Count);
		Assert.True(PanelSGLogin.abContents[ResourceManager.PackageType.Login].Single(c => c.key == "loading_logo2.jpg").isVersioned);
	}

	[Fact]
	public void WithTheServerDownTheWaitPanelClosesAndThePlayerIsToldAndMayRetry()
	{
		// Binding port 0 and stopping at once yields a port nothing listens on, so the server-info
		// request is refused.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();

		PanelSGLogin login = StartLogin(null, "http://127.0.0.1:" + port + "/serverinfo.json");

		Assert.Null(Main.goWaitting);
		Assert.Equal(T("MSG_LOGIN_SERVERINFO_FAILD"), Box());
		Assert.Empty(Main._8kry.gServerList);

		// Pointing the URL at the live server before pressing OK makes the retry succeed.
		Main._8kry._BZDG("ServerInfoURL", Url("/serverinfo.json"));
		Click(Main.messageBoxGo.transform.Find("ButtonOK"));
		Assert.True(Wait(() => login.selectServerName.text == "烈焰"));
		Assert.Null(Main.goWaitting);
	}

	// The server list.
	[Fact]
	public void ServerListHasItsTabsAndRowsAndAClickedRowBecomesTheServer()
	{
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonServerList");
		Engine.Frames(3);
		PanelServerList list = PanelServerList.instance;
		Assert.True(list.gameObject.activeSelf);

		string[] tabs = list.gridServerSelect.GetComponentsInChildren<OneServerSelect>().Select(s => s.labelName.text).OrderBy(s => s).ToArray();
		// The tabs are the 1-9 and 10-19 area groups and the recommended tab, compared after
		// sorting so their grid order does not matter.
		Assert.Equal(new[] { "1-9" + T("MSG_LOGIN_SERVER_AREA"), "10-19" + T("MSG_LOGIN_SERVER_AREA"), T("MSG_RECOMMENT_SERVER") }.OrderBy(s => s), tabs);
		// The tab under key -2 is checked on opening, and its rows are servers 2 and 11.
		Assert.True(list.mAllServerSelects[-2].cbSelect.isChecked);
		Assert.Equal(new[] { 2, 11 }, Rows(list));

		// The tab under key 1 lists 11 and 12, and all its rows are active.
		Click(list.mAllServerSelects[1]);
		Engine.Frames(3);
		Assert.Equal(new[] { 11, 12 }, Rows(list));
		Assert.True(list.gridServerInfo.GetComponentsInChildren<OneServerInfo>().All(r => r.gameObject.activeSelf));

		OneServerInfo row = list.gridServerInfo.GetComponentsInChildren<OneServerInfo>().Single(r => r.labelName.text == "雷霆");
		// The clicked row closes the list and is saved in three PlayerPrefs keys and in the game
		// data, together with the TCP server's address and port.
		Click(row);
		Engine.Frames(2);
		Assert.False(list.gameObject.activeSelf);
		Assert.Equal("雷霆", login.selectServerName.text);
		Assert.Equal(12, PlayerPrefs.GetInt("sgLoginServerId"));
		Assert.Equal(12, PlayerPrefs.GetInt("sgLastLoginServerId"));
		Assert.Equal("雷霆", PlayerPrefs.GetString("sgLastLoginServer", ""));
		Assert.Equal(12, Main._8kry._0IoU);
		Assert.Equal("127.0.0.1", Main._8kry.serverIP);
		Assert.Equal(http.TcpPort, Main._8kry.serverPort);
	}

	[Fact]
	public void RecentTabShowsTheServersWithTheAccountsCharacter()
	{
		StartLogin();
		// An entry for server 3 in the account's history, added after start, makes the recent tab
		// list only that server; its level 45 is drawn as the digit sprites number4 and number5.
		UserSystem.loginedAccountLvAndHeadicon[3] = "45:2:8:5";
		Click("LoginUIRoot/PanelMain/ButtonServerList");
		Engine.Frames(3);
		PanelServerList list = PanelServerList.instance;
		OneServerSelect recent = list.gridServerSelect.GetComponentsInChildren<OneServerSelect>().Single(s => s.labelName.text == T("MSG_MY_SERVER"));

		Click(recent);
		Engine.Frames(3);
		OneServerInfo row = list.gridServerInfo.GetComponentsInChildren<OneServerInfo>().Single();
		Assert.Equal("星辰", row.labelName.text);
		Assert.Equal("stateLight0", row.spriteStateIcon.spriteName);
		Assert.True(row.goSelfInfo.activeSelf);
		Assert.Equal("Frame3", row.spriteSelfInfoFrame.spriteName);
		Assert.True(row.zuan02.gameObject.activeSelf && !row.zuan03.gameObject.activeSelf);
		// Five of the seven star children are active.
		Assert.Equal(5, Enumerable.Range(0, 7).Count(i => row.star.transform.GetChild(i).gameObject.activeSelf));
		Assert.NotNull(row.texIcon.mainTexture);
		Assert.Equal(new[] { "number4", "number5" }, row.lvGrid.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray());
	}

	// Enter the game.
	[Fact]
	public void EnterGameChecksTheStateAsksAboutTheDownloadSignsInDownloadsAndLogsIn()
	{
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		// The click first fetches serverstate.json, then asks about the 8000-byte download, shown
		// as 8000 / 1048576 MB, about 0.0076.
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf));
		Assert.Equal(string.Format(T("MSG_LOGIN_DOWNLOAD_CONFRIM_CONTENT"), 8000 / 1048576f), login.confrimUpdate.labelTips.text);
		Assert.Contains("/serverstate.json", http.Requested);

		// OK downloads login_ui.ab and main_ui.ab and then signs in over TCP, where the server
		// logs the account as dev_test.
		Click("LoginUIRoot/PanelConfrimUpdate/ButtonOK");
		Assert.True(Wait(() => Main._8kry._AzBj != null));
		Assert.Contains("login dev_test: Success", serverLog);
		Assert.False(login.panelMainGo.activeSelf);
		Assert.True(login.downloadAndLoading.gameObject.activeSelf);
		Assert.Contains("/assets/login_ui.ab", http.Requested);
		Assert.Contains("/assets/main_ui.ab", http.Requested);
		// The downloaded bundle's URL serves as a PlayerPrefs key holding 1.
		Assert.Equal(1, PlayerPrefs.GetInt(Url("/assets/main_ui.ab")));
		Assert.Equal("dev_test", UserSystem.mUid);
		Assert.Equal(2, Main._8kry._0IoU);
	}

	// The assets a start downloaded stay on the device: the next start asks nothing and fetches none again.
	[Fact]
	public void ASecondStartKeepsTheDownloadedAssets()
	{
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf));
		Click("LoginUIRoot/PanelConfrimUpdate/ButtonOK");
		Assert.True(Wait(() => Main._8kry._AzBj != null));
		// The second start reuses the first one's persistentDataPath, so PlayerPrefs and
		// downloaded files are as the first run left them.
		string device = Application.persistentDataPath;
		int fetched = http.Requested.Count(path => path.StartsWith("/assets/"));

		login = StartLogin(() => Application.persistentDataPath = device);
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => Main._8kry._AzBj != null));
		Assert.False(login.confrimUpdate.gameObject.activeSelf);
		// The first run fetched two bundles, and the unchanged count shows the second fetched
		// none.
		Assert.Equal(2, fetched);
		Assert.Equal(fetched, http.Requested.Count(path => path.StartsWith("/assets/")));
	}

	[Fact]
	public void AClosedServerStopsThePlayerWithItsMessage()
	{
		// Server 3 is closed in the served state, so entering stops at the box, the state label
		// shows MSG_LOGIN_SERVER_STATE0 and no download starts.
		PanelSGLogin login = StartLogin(() => PlayerPrefs.SetInt("sgLastLoginServerId", 3));
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => Box() != null));

		Assert.Equal(T("MSG_LOGIN_SERVER_CLOSED"), Box());
		Assert.Equal(T("MSG_LOGIN_SERVER_STATE0"), login.selectServerState.text);
		Assert.Null(Main.goWaitting);
		Engine.Frames(10);
		Assert.False(login.confrimUpdate.gameObject.activeSelf);
		Assert.False(login.downloadAndLoading.gameObject.activeSelf);
		Assert.True(login.panelMainGo.activeSelf);
	}

	[Fact]
	public void AnUnreadableServerStateStopsThePlayerWithATip()
	{
		// http.Put replaces the served document, here with HTML that is not state data, which ends
		// in a tip instead of a box.
		http.Put("/serverstate.json", "<html>busy</html>");
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => Tip() != null));

		Assert.Equal(T("MSG_LOGIN_SERVERSTATE_FAILD"), Tip());
		Assert.Null(Main.goWaitting);
		Engine.Frames(10);
		Assert.False(login.confrimUpdate.gameObject.activeSelf);
		Assert.True(login.panelMainGo.activeSelf);
	}

	[Fact]
	public void AFailedDownloadStopsBeforeTheLogin()
	{
		// Renaming main_ui.ab to missing.ab in the server info points one bundle at a file the
		// server lacks; after the failure box no TCP session opens and no login line is logged.
		http.Put("/serverinfo.json", http.Document("/serverinfo.json").Replace("main_ui.ab", "missing.ab"));
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf));
		Click("LoginUIRoot/PanelConfrimUpdate/ButtonOK");
		Assert.True(Wait(() => Box() != null));

		Assert.Equal(T("MSG_LOGIN_DOWNLOAD_FAILD"), Box());
		Assert.Contains("/assets/missing.ab", http.Requested);
		Engine.Frames(30);
		Assert.Equal(0, tcp.SessionCount);
		Assert.DoesNotContain(serverLog, line => line.StartsWith("login "));
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void BelowTheRemindSizeTheDownloadGoesOnWithoutAsking(int remindMB, bool asks)
	{
		// The whole download is 8000 bytes: a remind size of 1 MB lies above it so nothing is
		// asked, while 0 asks.
		http.Put("/serverinfo.json", http.Document("/serverinfo.json").Replace("\"needRemindDownloadSize\": 0", "\"needRemindDownloadSize\": " + remindMB));
		PanelSGLogin login = StartLogin();
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf || login.downloadAndLoading.gameObject.activeSelf));
		Assert.Equal(asks, login.confrimUpdate.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("ButtonOK", true)]
	[InlineData("ButtonCancel", false)]
	public void ANeededUpdateOnlyOffersTheInstallerOrQuitting(string button, bool opensInstaller)
	{
		// With needUpdate set to 1, entering shows a box instead of the download prompt.
		http.Put("/serverinfo.json", http.Document("/serverinfo.json").Replace("\"needUpdate\": 0", "\"needUpdate\": 1"));
		PanelSGLogin login = StartLogin();
		string opened = null;
		// The handler cuts the 21-character prefix Application.OpenURL: off the log line to keep
		// the opened URL.
		Application.LogCallback log = (line, stack, type) => { if (line.StartsWith("Application.OpenURL: ")) opened = line.Substring(21); };
		Application.logMessageReceived += log;
		try
		{
			Click("LoginUIRoot/PanelMain/ButtonEnterGame");
			Assert.True(Wait(() => Box() != null));
			Assert.Equal(T("MSG_LOGIN_UPDATE_CONFRIM_CONTENT"), Box());
			Assert.False(login.confrimUpdate.gameObject.activeSelf);

			// The quit itself comes after 0.01 s and ends the process, so no frame is run after the click.
			Click(Main.messageBoxGo.transform.Find(button));
			Assert.Equal(opensInstaller ? Url("/installer.apk") : null, opened);
			Assert.Null(GameObject.Find("LoginUIRoot"));
		}
		finally
		{
			// logMessageReceived is a static event, so the handler is removed even when an
			// assertion fails, and the world is reset after the quit.
			Application.logMessageReceived -= log;
			Engine.Reset();
		}
	}

	[Fact]
	public void AfterAFailedLoginSwitchAccountSignsInAgainWithTheNewAccount()
	{
		PanelSGLogin login = StartLogin();
		// A wrong password is logged by the server as WrongPassword and leaves the player on the
		// main panel with the failure box, though the assets are already down.
		SignInSdk.SetAccount("test", "wrong", "dev", 1);
		Click("LoginUIRoot/PanelMain/ButtonEnterGame");
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf));
		Click("LoginUIRoot/PanelConfrimUpdate/ButtonOK");
		Assert.True(Wait(() => Box() != null));
		Assert.Equal(T("MSG_CHAR_LOGIN_FAIL"), Box());
		Assert.Contains("login dev_test: WrongPassword", serverLog);
		Assert.True(login.panelMainGo.activeSelf);
		Assert.False(login.downloadAndLoading.gameObject.activeSelf);

		// The assets came down on the first try, so nothing is asked this time.
		SignInSdk.SetAccount("alice", "alice", "dev", 1);
		// Switch account signs in again with the account now set on SignInSdk, logged as
		// dev_alice.
		Click("LoginUIRoot/PanelMain/ButtonSwitchAccount");
		Assert.True(Wait(() => Main._8kry._AzBj != null));
		Assert.Contains("login dev_alice: Success", serverLog);
	}

	// The SDK's answer.
	[Fact]
	public void SignInWithFourFieldsSetsTheAccountAndItsServerHistory()
	{
		// The stored history 3:45:2:8:5,bad,11:9:1:0:1 under the key ending in dev_test gives
		// entries 3 and 11, drops bad, and maps 3 to 45:2:8:5, everything after the first colon.
		PanelSGLogin login = StartLogin(() => PlayerPrefs.SetString("LoginedAccountLvAndHeadicondev_test", "3:45:2:8:5,bad,11:9:1:0:1"));
		SignInSdk.SetAccount("test", "test123", "dev", 3);
		// The fourth SetAccount value, 3, ends up in Main._8kry._0dnq.
		BratavanSDK.Login();
		Assert.True(Wait(() => login.downloadAndLoading.gameObject.activeSelf));

		Assert.Equal("dev_test", UserSystem.mUid);
		Assert.Equal(3, Main._8kry._0dnq);
		Assert.Equal(new[] { 3, 11 }, UserSystem.loginedAccountLvAndHeadicon.Keys.OrderBy(i => i).ToArray());
		Assert.Equal("45:2:8:5", UserSystem.loginedAccountLvAndHeadicon[3]);
		Assert.False(login.panelMainGo.activeSelf);
	}

	[Theory]
	[InlineData("test#test123#dev")]
	[InlineData("cancel")]
	public void AMalformedOrCancelledSignInShowsTheFailureTip(string answer)
	{
		PanelSGLogin login = StartLogin();
		// isClickLogin is set as if login had been pressed, then the answer goes straight to the
		// BratavanSDK object: three #-separated fields or cancel both fail and leave loginName
		// empty.
		SetStatic(typeof(BratavanSDK), "isClickLogin", true);
		GameObject.Find("BratavanSDK").SendMessage("OnLoginResult", answer);

		Assert.Equal(T("MSG_LOGIN_FAILD"), Tip());
		Assert.True(login.panelMainGo.activeSelf);
		Assert.False(login.downloadAndLoading.gameObject.activeSelf);
		Assert.Equal(string.Empty, (string)typeof(BratavanSDK).GetField("loginName", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
	}

	// The account panel.
	[Theory]
	[InlineData("abc", "secret1", "secret1", "MSG_USER_LOGIN_ACCOUNT_LENGTH")]
	[InlineData("player1", "12345", "12345", "MSG_USER_LOGIN_PASSWORD_LENGTH")]
	[InlineData("player1", "secret1", "Secret1", "MSG_USER_REGISTER_PASSWORD_NOT_MATCH")]
	public void RegisterFormChecksLengthsAndMatchingPasswords(string account, string pw1, string pw2, string tip)
	{
		PanelSGLogin login = StartLogin();
		PanelUser user = login.user;
		user.gameObject.SetActive(true);
		Engine.Frames(1);
		Click("LoginUIRoot/PanelUser/ButtonRegister");
		// The register button slides the panel to x 500 and shows the back button; back slides it
		// to 0 and hides the button.
		Assert.Equal(new Vector3(500, 0, 0), user.tpPos.to);
		Assert.Equal("zhuce", user.spriteTitle.spriteName);
		Assert.True(user.goBack.activeSelf);

		user.ipRegisterAccount.text = account;
		user.ipRegisterPW1.text = pw1;
		user.ipRegisterPW2.text = pw2;
		Click("LoginUIRoot/PanelUser/ButtonRegisterOK");
		// Each row breaks one rule: an account of 3 characters, a password of 5, or a second
		// password that differs only in case.
		Assert.Equal(T(tip), Tip());

		Click(user.goBack.transform);
		Assert.Equal(Vector3.zero, user.tpPos.to);
		Assert.False(user.goBack.activeSelf);
	}

	[Theory]
	[InlineData("", "MSG_USER_LOGIN_ACCOUNT_EMPTY")]
	[InlineData("游客1024", "MSG_USER_LOGIN_PASSWORD_ACCOUNT_AUTO")]
	public void ChangePasswordNeedsANonGuestAccount(string account, string tip)
	{
		PanelUser user = StartLogin().user;
		user.gameObject.SetActive(true);
		Engine.Frames(1);
		// An empty account or the guest name 游客1024 gets a tip, and the panel does not slide.
		user.ipLoginAccount.text = account;
		Click("LoginUIRoot/PanelUser/ButtonChangePW");

		Assert.Equal(T(tip), Tip());
		Assert.Equal(Vector3.zero, user.tpPos.to);
	}

	[Fact]
	public void AccountHistoryFillsTheAccountAndDeletesEntries()
	{
		PanelSGLogin login = StartLogin();
		PanelUser user = login.user;
		user.gameObject.SetActive(true);
		Engine.Frames(1);
		Assert.Equal(T("MSG_LOGIN_TITLE"), user.GetComponent<PanelLoginName>().labelTitle.text);
		Assert.Equal(T("MSG_LOGIN_BUTTON_LOGIN_YJ_HEAD"), user.GetComponent<PanelLoginName>().labelButtonLoginYJ.text);

		user.cbLoginSelect.isChecked = true;
		// Two history entries are added by hand: picking the guest fills the account, shows the
		// no-password hint and closes the list, while picking the named one shows the normal
		// password tip.
		OneAccountHis guest = OneAccountHis.NewInstance(user.gridAccountList.gameObject, "游客1024");
		OneAccountHis named = OneAccountHis.NewInstance(user.gridAccountList.gameObject, "player1");
		Engine.Frames(1);
		Assert.True(user.goAccountListbox.activeSelf);

		Click(guest);
		Assert.Equal("游客1024", user.ipLoginAccount.text);
		Assert.Equal(T("MSG_GUEST_NO_PASSWORD"), user.ipLoginPassword.defaultText);
		Assert.False(user.goAccountListbox.activeSelf);
		Click(named);
		Assert.Equal(T("MSG_PASSWORD_TIPS"), user.ipLoginPassword.label.text);

		user.cbLoginSelect.isChecked = true;
		// The named entry is moved away so that deleting the guest entry can be seen laying it out
		// again at 0.
		named.transform.localPosition = new Vector3(0, -300, 0);
		Click(guest.transform.Find("ButtonDelete"));
		Engine.Frames(3);
		Assert.True(guest == null);
		Assert.Equal(Vector3.zero, named.transform.localPosition);
	}

	/// <summary>
	/// Account input is lowercased, loses characters such as ! and #, and is cut to 16 characters,
	/// so 19 typed give abcdefghijklmnop, while abc is kept but marked x; the second password is
	/// marked v only when it equals Secret#1 in the first.
	/// </summary>
	[Theory]
	[InlineData("RegisterAccount", "Ab_c.9!#", "ab_c.9", "v")]
	[InlineData("RegisterAccount", "abc", "abc", "x")]
	[InlineData("RegisterAccount", "abcdefghijklmnopqrs", "abcdefghijklmnop", "v")]
	[InlineData("RegisterPW2", "Secret#1", "Secret#1", "v")]
	[InlineData("RegisterPW2", "Secret#2", "Secret#2", "x")]
	public void InputValidatorFiltersTypedTextAndMarksIt(string input, string typed, string text, string mark)
	{
		PanelUser user = StartLogin().user;
		user.gameObject.SetActive(true);
		Engine.Frames(1);
		user.ipRegisterPW1.text = "Secret#1";
		UIInput field = GameObject.Find("LoginUIRoot/PanelUser/" + input).GetComponent<UIInput>();

		field.Insert(typed);
		Assert.Equal(text, field.text);
		Assert.Equal(mark, field.GetComponent<UIInputValidator>().spriteXorV.spriteName);
	}

	// The language choice and the loading overlay.
	[Theory]
	[InlineData("ButtonHK", "hk")]
	[InlineData("ButtonTW", "tw")]
	public void LanguageChoiceIsSavedAndGoesOnToTheServerCheck(string button, string language)
	{
		PanelSGLogin login = StartLogin();
		PanelSelectLanguage.NewInstance();
		Engine.Frames(1);
		PanelSelectLanguage panel = (PanelSelectLanguage)UnityEngine.Object.FindObjectsOfType(typeof(PanelSelectLanguage)).FirstOrDefault();
		Click(panel.transform.Find(button));
		// A second click right after the first keeps the first choice saved and leads to only one
		// state request.
		Click(panel.transform.Find("ButtonHK"));

		Assert.Equal(language, PlayerPrefs.GetString("SelectLanguage", ""));
		Assert.True(Wait(() => login.confrimUpdate.gameObject.activeSelf && panel == null));
		Assert.Equal(1, http.Requested.Count(p => p == "/serverstate.json"));
	}

	[Fact]
	public void LoadingOverlayFillsThenHidesWithANewBackground()
	{
		StartLogin();
		PanelSGLoading.ShowLoading();
		PanelSGLoading panel = (PanelSGLoading)UnityEngine.Object.FindObjectsOfType(typeof(PanelSGLoading)).FirstOrDefault();
		Assert.True(PanelSGLoading.activeSelf);
		Assert.Null(panel.texBg.mainTexture);

		// Setting 0.6 twice leaves the limit at 1, not 1.2; after 10 frames the bar is partway
		// filled, and once the overlay hides the limit is 0 and a background texture is set.
		PanelSGLoading.loadingStepIn = 0.6f;
		PanelSGLoading.loadingStepIn = 0.6f;
		Assert.Equal(1f, PanelSGLoading.loadingStepLimit);
		Engine.Frames(10);
		Assert.InRange(panel.processBarFront.fillAmount, 0.01f, 0.98f);
		Assert.True(Engine.RunUntil(() => !PanelSGLoading.activeSelf, 300f));
		Assert.NotNull(panel.texBg.mainTexture);
		Assert.Equal(0f, PanelSGLoading.loadingStepLimit);
	}

	[Theory]
	[InlineData(10, true)]
	[InlineData(3, false)]
	public void ShowLoadingButtonNeedsTheAccountLevel(int level, bool shows)
	{
		StartLogin();
		// The account level is stored in the game data under Account; the button needs level 5,
		// which 10 meets and 3 does not.
		NetDataObject account = new NetDataObject();
		account.SetInt("LV", level);
		Main._8kry._46Qc("Account", account);
		GameObject button = new GameObject("ButtonShowLoading");
		button.AddComponent<ShowLoading>().lv = 5;

		Click(button.transform);
		Assert.Equal(shows, PanelSGLoading.activeSelf);
	}
}
