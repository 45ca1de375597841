using UnityEngine;

/// <summary>The main menu's UI root: the parent of its panels and the map background.</summary>
public class UIManager : MonoBehaviour
{
    public enum PanelType
    {
    }

    public static UIManager instance = null;

    public GameObject goAllMainPanel;
    public UITexture texMap;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if ( instance == this )
        {
            instance = null;
        }
    }
}
