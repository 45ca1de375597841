/*
 * At start, passes its own game object and false to Route.Del.
 */
using UnityEngine;

public class PanelNotice : MonoBehaviour {

    void Start()
    {
        Route.Del(gameObject,false);
    }

}
