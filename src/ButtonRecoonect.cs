using UnityEngine;

public class ButtonRecoonect : MonoBehaviour {

	void OnClickReconnect()
	{
		Dradenia.Network._CTcn.ClearSendQueue();
		Main._8kry.ࡠ._qQQO();
	}
}
