using UnityEngine;
using System.Reflection;

public class ServerList
{
    public int[] ports;
    [Obfuscation(Exclude = true)]
    public string _JLhp
    {
        get
        {
            // Fields are joined with no separators. With id 3 and state 1 this gives
            // testServerid=3state=1IP=127.0.0.1.
            return _DawR + "id=" + id + "state=" + state + "IP=" + IP;
        }
    }
    public int id;
    public string IP = "127.0.0.1";
    public string _DawR = "testServer";
    public int state;
    public int recommend;
    public int scroll;
}
