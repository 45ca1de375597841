using UnityEngine;

public class ButtonRecoonect : MonoBehaviour {

	void OnClickReconnect()
	{
		Dradenia.Network._CTcn.ClearSendQueue();
		Main._qQQO();
	}
}
