/*
 * Keeps, per user id, a saved map from server id to four colon-joined numbers, stored in
 * PlayerPrefs as comma-separated entries. Load reads the map into loginedAccountLvAndHeadicon, and
 * Set updates the current server's entry and writes the whole map back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class UserSystem : MonoBehaviour
{
    public static string mUid = string.Empty;
    // key serverid, 1 lv headicon
    public static Dictionary<int, string> loginedAccountLvAndHeadicon = new Dictionary<int, string>();

    public static void LoadLoginedAccountLvAndHeadicon(string muid)
    {
        mUid = muid;
        loginedAccountLvAndHeadicon.Clear();
        string str = PlayerPrefs.GetString("LoginedAccountLvAndHeadicon"+muid, string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            string[] logined = str.Split(',');
            for (int i = 0; i < logined.Length; i++)
            {
                string[] temp = logined[i].Split(':');
                // Entries without exactly five parts are skipped, and a repeated id keeps its
                // first value; "12:30:1:0:5" becomes key 12 with value "30:1:0:5". A non-numeric
                // id makes Convert.ToInt32 throw.
                if (temp.Length == 5 && !loginedAccountLvAndHeadicon.ContainsKey(Convert.ToInt32(temp[0])))
                {
                    loginedAccountLvAndHeadicon.Add(Convert.ToInt32(temp[0]), temp[1] + ":" + temp[2]+ ":"+ temp[3] + ":" +temp[4]);                    
                }
            }
        }
    }

    public static void SetLoginedAccountLvAndHeadicon(int lv, int back, int sex, int head)
    {
        // Remove then Add replaces any earlier entry for this server.
        if (loginedAccountLvAndHeadicon.ContainsKey(Main._8kry._0IoU))
        {
            loginedAccountLvAndHeadicon.Remove(Main._8kry._0IoU);
        }

        loginedAccountLvAndHeadicon.Add(Main._8kry._0IoU, lv.ToString() + ":" + back.ToString() + ":" + sex.ToString() + ":" + head.ToString());

        string ss = string.Empty;
        foreach (KeyValuePair<int, string> kvp in loginedAccountLvAndHeadicon)
        {            
            if (string.IsNullOrEmpty(ss))
            {
                ss = kvp.Key + ":" + kvp.Value.ToString();
            }
            else
            {
                ss = ss + "," + kvp.Key + ":" + kvp.Value.ToString();
            }
        }
        // The map is saved under mUid from the last Load, so Load must run first for the right
        // user.
        PlayerPrefs.SetString("LoginedAccountLvAndHeadicon" + mUid, ss);
        PlayerPrefs.Save();
    }
}
