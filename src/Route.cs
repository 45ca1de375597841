using UnityEngine;

/// <summary>Panel routing: removes a panel, destroying it when asked.</summary>
public class Route
{
    public static void Del( GameObject go, bool destroy )
    {
        if ( destroy && go != null )
        {
            Object.Destroy( go );
        }
    }
}
