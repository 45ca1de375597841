/*
 * Implements the login-service callbacks. CB_LoginResult splits results into failures that show a
 * message and set Main.isClickBackToLogin, success that records the client time, requests server
 * time and advances loading, and an old session that clears the send queue and calls Main._qQQO.
 * CB_GetServiceTime later measures the client-server offset against the time recorded at login
 * success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dradenia.Network;

public class LoginService : RPCBase_LoginService_S
{
	public override void CB_LoginResult(ushort loginResult)
	{
		Logger.LogWarning("CB_LoginResult" + loginResult.ToString());
		switch ((LoginResultEnum)loginResult)
		{
			case LoginResultEnum.LOGIN_FAILED_ACC_NOT_EXISTS:
			case LoginResultEnum.LOGIN_FAILED_WRONG_PASSWORD:
				Main._jl3e(true);
				// Shared failure path: message with Main._oNor as its confirm action, then
				// Main._8kry._oJkZ.__rN5; break leads to the panel reset below.
				Main._dOPq(Main._8kry._mIjp("MSG_CHAR_LOGIN_FAIL"), new MessageBox.OnPopupConfirm(Main._oNor));
				Main.isClickBackToLogin = true;
				Main._8kry._oJkZ.__rN5();
				break;
			case LoginResultEnum.LOGIN_SUCCESSED_NEED_KICK:
				Main._jl3e(true);
				Main._dOPq(Main._8kry._mIjp("MSG_CHAR_LOGIN_KICK"), new MessageBox.OnPopupConfirm(Main._oNor));
				Main.isClickBackToLogin = true;
				Main._8kry._oJkZ.__rN5();
				break;
			case LoginResultEnum.LOGIN_SUCCESSED:
				// This timestamp, not the moment the server reply arrives, is what
				// CB_GetServiceTime later compares with server time.
				GameData.ࠉ = DateTime.Now;
				Main._8kry._OKh5.GetServiceTime();
				if (Main.panelSGLogin != null && Main.panelSGLogin.downloadAndLoading != null)
				{
					Main.panelSGLogin.downloadAndLoading.loadingStepIn = 1.1f;
				}
				Main._L8Nw();
				// Returns early, so a successful login skips the panel reset below.
				return;
			case LoginResultEnum.LOGIN_OLD_SESSION:
				Dradenia.Network.TcpManager.ClearSendQueue();
				Main._qQQO();
				return;
			case LoginResultEnum.LOGIN_FAILED_BANNED:
				Main._jl3e(true);
				Main._dOPq(Main._8kry._mIjp("MSG_LOGIN_ACCOUNT_BANNED"), new MessageBox.OnPopupConfirm(Main._oNor));
				Main.isClickBackToLogin = true;
				Main._8kry._oJkZ.__rN5();
				break;
			// Unhandled codes, such as 6 for a wrong version, only log, yet still reach the panel
			// reset below.
			default:
				Logger.LogInfo("CB_LoginResult:" + loginResult);
				break;
		}

		// Runs for every failure and default case: resets the loading view, hides it and shows the
		// main panel again.
		if (Main.panelSGLogin != null && Main.panelSGLogin.downloadAndLoading != null && Main.panelSGLogin.panelMainGo != null)
		{
			Main.panelSGLogin.downloadAndLoading.Reset();
			Main.panelSGLogin.downloadAndLoading.gameObject.SetActive(false);
			Main.panelSGLogin.panelMainGo.SetActive(true);
		}
	}

	public override void CB_SynPlayer(NetObject player, uint iServerTime)
	{
		// Throws InvalidCastException if the object created from the wire class id is not an
		// AccServantDpy.
		Main._8kry._AzBj = (AccServantDpy)player;
		Main._pxjO(iServerTime);
		// GameObject.Find returns only active objects, so an inactive LoginUIRoot takes the else
		// branch.
		GameObject loginRoot = GameObject.Find("LoginUIRoot");
		if (loginRoot != null)
		{
			Main.panelSGLogin.downloadAndLoading.LoadMainMenu();
			Main._jl3e(true);
		}
		else
		{
			Main._jl3e(false);
		}
	}

	public override void CB_Logout(bool bLogout)
	{
		Logger.LogWarning("CB_Logout...");
		Main.inShowTimeOut = true;
		Main._dOPq(Main._8kry._mIjp("MSG_RELOGIN_KICK"), new MessageBox.OnPopupConfirm(Main.instance.QuitGame));
	}

	public override void CB_GetServiceTime(uint serviceTime)
	{
		DateTime now = DateTime.Now;
		Logger.LogInfo("CB_GetServiceTime now time:" + now.ToString());
		Logger.LogInfo("CB_GetServiceTime diffFromService=" + GameData.jm.ToString());
		// Zeroed before the server time is converted, then replaced by login-time ticks minus
		// server ticks.
		GameData.jm = 0L;
		DateTime serviceDateTime = GameData._ulpH(serviceTime);
		Logger.LogInfo("CB_GetServiceTime service time:" + serviceDateTime.ToString());
		// Example: login recorded at 12:00:05 and server time 12:00:00 give 50,000,000 ticks,
		// since a tick is 100 ns; a positive value means the client clock was ahead.
		GameData.jm = GameData.ࠉ.Ticks - serviceDateTime.Ticks;
		Logger.LogInfo("CB_GetServiceTime service time:" + serviceDateTime.ToString() + ",client time:" + GameData.ࠉ.ToString() + ",diff" + GameData.jm);
	}

	public override void CB_ReciveMessage(List<string> text, List<ushort> messageType)
	{
	}

	public override void CB_SendChatMessage(NetGroup grp)
	{
		Main.instance._Yxp3(grp);
	}

	public enum LoginResultEnum : ushort
	{
		LOGIN_SUCCESSED=0,   //登陆成功
		LOGIN_SUCCESSED_NEED_KICK=1,//还在游戏里，需要踢掉
		LOGIN_FAILED_WRONG_PASSWORD=2,//用户密码错误
		LOGIN_FAILED_ACC_NOT_EXISTS=3,//用户名不存在
		LOGIN_FAILED_ANTIHACK_TIMEOUT=4,//防外挂超时
		LOGIN_WAITING_CHANGESTATE=5,//正在切换server角色状态
		LOGIN_VERSION_WRONG=6,//登陆时候客户端版本不对
		LOGIN_ANTIHACKING=7,//正在进行防外挂验证，登陆失败(有可能该玩家之前已经验证成功了)
		LOGIN_FAILED_KICKED=8,//登陆之前，该用户被自己或者GM踢掉
		LOGIN_REACTIVATE_ACCOUNT=9,//账号冻结，请在退出游戏后到账户管理页面进行激活
		LOGIN_REACTIVATE_SUCCESSED=10,//在账户管理页面解冻账号成功
		LOGIN_REACTIVATE_FAILED=11,//在账户管理页面解冻账号失败
		LOGIN_SESSION_INVALID=12,//登录server的会话信息过期
		LOGIN_OFFLINE_CACHE_MISSING=13,//login方式为缓存登录，但是本地session没命中
		/// <summary>
		/// Handled in CB_LoginResult: 14 clears the send queue and calls Main._qQQO, 15 shows the
		/// banned message.
		/// </summary>
		LOGIN_OLD_SESSION = 14,
		LOGIN_FAILED_BANNED = 15,
	}
}
