// Stand-in for the LuaInterface plug-in (only `using LuaInterface;` is written) and the MiPush SDK
// wrapper (only registered for scripts).
using UnityEngine;

namespace LuaInterface
{
    public class LuaState { }
}

public class MiPush : MonoBehaviour { }
