/*
 * Filters each character typed into the sibling UIInput and shows a tick or cross sprite for the
 * result. Start installs Validate as the input's per-character validator. Validate rejects or
 * lowercases each character, then passes the text as it would read after that character to
 * OnSubmit, which checks the length bounds (and, for passwords, equality with another field) and
 * sets the sprite. With logic None or the component disabled, every character passes unchecked.
 */
using UnityEngine;
[System.Reflection.Obfuscation(Exclude = true)]
[RequireComponent (typeof(UIInput))]
public class UIInputValidator : MonoBehaviour
{
    public enum Validation
    {
        None = 0,
        Username,
        Password
    }
	
    public Validation logic;
    public int minLenght;
    public int maxLenght;
    public UIInput inputMatch;
    public UISprite spriteXorV;

    void setXorV(bool valid)
    {
        if(spriteXorV != null)
        {
            // "v" marks valid and "x" invalid; the sprite object is activated on the first result,
            // so it can start hidden.
            spriteXorV.spriteName = (valid == true)? "v" : "x";
            if(spriteXorV.gameObject.activeSelf == false)
                spriteXorV.gameObject.SetActive(true);
        }
    }

    public void OnSubmit(string inputString)
    {
        switch (logic)
        {
            case Validation.Username:
                // A bound of zero or less turns that check off; with minLenght 3 and maxLenght 0,
                // "abc" and any longer name show the tick.
                if(minLenght > 0 && inputString.Length < minLenght)
                    setXorV(false);
                else if(maxLenght > 0 && inputString.Length > maxLenght)
                    setXorV(false);
                else
                    setXorV(true);
                break;
            case Validation.Password:
                if(minLenght > 0 && inputString.Length < minLenght)
                    setXorV(false);
                else if(maxLenght > 0 && inputString.Length > maxLenght)
                    setXorV(false);
                else if(inputMatch != null && inputString.CompareTo(inputMatch.text) != 0)
                    setXorV(false);
                else
                    setXorV(true);
                break;
                default:break;
        }

    }

    void Start()
    {
        GetComponent<UIInput>().validator = new UIInput.Validator(Validate);
    }

    char Validate(string text, char ch)
    {
        if (logic == Validation.None || !enabled) return ch;
        // '\0' is returned for every rejected character; once the text already holds maxLenght
        // characters, nothing more is accepted.
        if(maxLenght > 0 && text.Length >= maxLenght) return '\0';

        switch (logic) 
        {
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z')
                {
                    // Upper case is shifted to lower by offset, e.g. 'C' (67) - 'A' (65) + 'a'
                    // (97) gives 'c' (99).
                    ch = (char)(ch - 'A' + 'a');
                    OnSubmit(text+ch);
                    return ch;
                }
                else if ((ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '.' || ch == '_')
                {
                    OnSubmit(text+ch);
                    return ch;
                }
                break;
            case Validation.Password:
                {
                // Any character is allowed in a password; only its length and its match with
                // inputMatch are judged.
                OnSubmit(text+ch);
                return ch;
                }
            default:break;
        }
        return '\0';
    }
}
