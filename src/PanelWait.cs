/*
 * Counts down real time, unaffected by time scale, from mLimitTime seconds read at Awake. Once the
 * count drops below zero, it runs the timeout calls on Main and Main._8kry.waitList.
 */
using UnityEngine;
using System.Reflection;
public class PanelWait : IgnoreTimeScale
{
    [Obfuscation(Exclude = true)]
    public GameObject goContent;
    float mLastFrameTime = 100000000;
    public static float mLimitTime = 10f; //等待持续超时时间 取消转圈导致 无法交互
    void Awake()
    {
        // A zero or negative limit becomes 100000000 seconds, which in practice means no timeout.
        mLastFrameTime = mLimitTime > 0 ? mLimitTime : 100000000;    //持续10秒就判定为超时
    }

    void Update()
    {
        mLastFrameTime -= UpdateRealTimeDelta();
        if (mLastFrameTime < 0)  //10秒超时后 转圈不显示
        {
            Main._8kry.waitList.__rN5();
            Main._LDyc = true;
            Main._jl3e(false);
        }
    }
}
