/*
 * Empties the TCP send queue, then calls Main._qQQO, the same steps LoginService takes for
 * LOGIN_OLD_SESSION.
 */
using UnityEngine;

public class ButtonRecoonect : MonoBehaviour {

	void OnClickReconnect()
	{
		Dradenia.Network.TcpManager.ClearSendQueue();
		Main._qQQO();
	}
}
