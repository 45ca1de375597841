/*
 * Runs one subscribed callback on a worker thread with retries and reports completion through a
 * locked flag. Callers set the value fields, subscribe an event, pass the object to NewThread and
 * start the returned thread; run invokes the first non-null event in a fixed order with its
 * matching field, then sets the done flag. Other threads poll isDone, which reads that flag under
 * the same lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;




[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class DynScriptThread
{
    public int iValue;
    public DynamicObject doValue;

    public float fValue;
    public bool bValue;
    public int iCount = 5;
    public string strValue = string.Empty;
    public List<int> iListValues = new List<int>();
    public List<string> strListValues = new List<string>();
    public Dictionary<int, int> iMapValues = new Dictionary<int, int>();
    public Dictionary<string, string> strMapValues = new Dictionary<string, string>();

    public event DynScirptBehaviour.OnEvenVoid onEvenVoid; 
    public event DynScirptBehaviour.OnEvenInt onEvenInt;
    public event DynScirptBehaviour.OnEvenFloat onEvenFloat;
    public event DynScirptBehaviour.OnEvenBool onEvenBool;
    public event DynScirptBehaviour.OnEvenString onEvenString;
    public event DynScirptBehaviour.OnEvenIntList onEvenIntList;
    public event DynScirptBehaviour.OnEvenStringList onEvenStringList;
    public event DynScirptBehaviour.OnEvenIntMap onEvenIntMap;
    public event DynScirptBehaviour.OnEvenStringMap onStringMap;
    public event DynScirptBehaviour.OnEvenDynObject onEvenDynObject;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public static Thread NewThread(DynScriptThread myThread)
    {
        // The thread is created but not started.
        return new Thread(myThread.run);

    }
    #region callback
    private object guard = new object();
    private bool mIsDone;
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public bool isDone
    {
        get
        {
            bool done = false;
            lock (guard)
            {
                done = mIsDone;
            }
            return done;
        }
    }
    #endregion

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void run()
    {
        // Each pass is one attempt: success returns at once, and an exception moves on to the next
        // attempt, up to iCount, which is 5 unless changed.
        for(int i =0;i<iCount;++i)
        try
        {
            {

                // Only the first subscribed event in this order fires, so with two subscribed only
                // the earlier one runs; with none subscribed the run still counts as done.
                if (onEvenVoid != null)
                    onEvenVoid();
                else if (onEvenInt != null)
                    onEvenInt(iValue);
                else if (onEvenFloat != null)
                    onEvenFloat(fValue);
                else if (onEvenBool != null)
                    onEvenBool(bValue);
                else if (onEvenString != null)
                    onEvenString(strValue);
                else if (onEvenIntList != null)
                    onEvenIntList(iListValues);
                else if (onEvenStringList != null)
                    onEvenStringList(strListValues);
                else if (onEvenIntMap != null)
                    onEvenIntMap(iMapValues);
                else if (onStringMap != null)
                    onStringMap(strMapValues);
                else if (onEvenDynObject != null)
                {

                    if (doValue.GetInt("sleep", 0) > 0)
                        Thread.Sleep(doValue.GetInt("sleep", 0)*500);
                    onEvenDynObject(doValue);
                }
                lock (guard)
                {
                    mIsDone = true;
                }
                return;

            }
        }
        catch (Exception e)
        {
            Logger.LogError("crack in thread.check" + e.ToString());
            // The pause grows with the attempt number: 0 ms after the first failure, 200 ms after
            // the second, 400 ms after the third.
            Thread.Sleep(200 * i);
        }
        // Reached only when every attempt threw or iCount is 0 or less; isDone then stays false.
        Logger.LogError("crack in thread.and reach max retry");
    }
}
