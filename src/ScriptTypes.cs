// Types registered for the game's scripts (ForTestScript) that no C# code uses: the scripts
// only name them.

public class _qFlT
{
}

public class _vgcq
{
}

public class BgTheadManager
{
}

public class playAnimSE
{
}

public class _f5ff
{
}

public class _9O2G
{
}

public class SwitchPanel
{
    public enum MoveEff
    {
    }

    public class parentTransform
    {
    }
}
