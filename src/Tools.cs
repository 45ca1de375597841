using UnityEngine;

public class Tools
{
    /// <summary>Destroys every child; they are detached first, so a grid repositioned in the same frame no longer sees them.</summary>
    public static void ClearChildren( Transform parent )
    {
        for ( int i = parent.childCount - 1; i >= 0; --i )
        {
            Transform child = parent.GetChild( i );
            child.parent = null;
            Object.Destroy( child.gameObject );
        }
    }
}
