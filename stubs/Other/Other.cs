// Stand-in for the LuaInterface plug-in (only `using LuaInterface;` is written) and the MiPush SDK
// wrapper (only registered for scripts).
using UnityEngine;

namespace LuaInterface
{
    // A namespace only exists in another assembly through a type.
    public class LuaState { }
}

public class MiPush : MonoBehaviour { }
