/*
 * Handles the two server callbacks for the account object: a JSON reply is parsed and either
 * handed whole to DynScirptBehaviour._intF or reported as an error, and a heartbeat reply stops
 * the HeartbeatTimeout coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using Dradenia.Network;
using BELREVIK.PackageImages;
using System.Xml.Serialization;

public class AccServantDpy : AccServantDpy_Client
{
	#region CallbackFunctions
		public override void CB_SendComman(string strJson)
		{
			Hashtable hashResult = JsonParser._SqaK(strJson) as Hashtable;
			if (hashResult != null)
			{
				// A missing ret key gives Convert.ToInt32(null), which is 0, so the reply counts
				// as success.
				int returnVal = Convert.ToInt32(hashResult["ret"]);
				if(returnVal >= 0)
				{
					DynScirptBehaviour._intF._ny8d(hashResult);
				}
				else{
					Logger.LogWarning("_J1XL:ret="+returnVal);
					// The message key carries the absolute code, so ret=-3 shows
					// MSG_CB_SENDCOMMAN_ERROR3.
					Main._IRna("MSG_CB_SENDCOMMAN_ERROR" + Mathf.Abs(returnVal));
					Main._jl3e(true);
				}

			}
			else{
				Logger.LogError("_J1XL:unpack json faild");
				Main._IRna("MSG_CB_SENDCOMMAN_ERROR");
				Main._jl3e(true);
			}
		}

		public override void CB_Heartbeat()
		{
			Main.instance.StopCoroutine("HeartbeatTimeout");
		}
	#endregion
}
