/*
 * Holds up and down sprite references; the press, hover and spring handlers have empty bodies.
 */
using UnityEngine;

public class ButtonMainScale : MonoBehaviour 
{
    public UISprite spriteUp;
    public UISprite spriteDown;

    bool isPlaceholder = false;

    void Spring(bool b)
    {        
    }

    void OnHover()
    {
    }

    void OnPress()
    {
    }
}
