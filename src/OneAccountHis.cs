/*
 * Represents one remembered login account as a prefab instance whose first child label holds the
 * account name. NewInstance loads the prefab, parents it under the given object and sets the name.
 * Clicking the entry copies the name into the login panel's account input and picks the password
 * hint. Deleting destroys the entry and starts the panel's RepositionAccountHis coroutine.
 */
using UnityEngine;
using System.Reflection;

public class OneAccountHis : MonoBehaviour
{
    [Obfuscation(Exclude = true)]
    public string loginName
    {
        get
        {
            // Reads the first UILabel in this object or its children, inactive ones included. The
            // prefab must contain at least one label, or indexing [0] throws.
            return this.gameObject.GetComponentsInChildren<UILabel>(true)[0].text;
        }
        set
        {
            this.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = value;
        }
    }

    /// <summary>
    /// 选择帐号
    /// </summary>
    [Obfuscation(Exclude = true)]
    void OnClick()
    {
        Main.panelSGLogin.user.ipLoginAccount.text = loginName;
        // If the name contains the text Main._8kry._mIjp returns for "MSG_GUEST", the password
        // field gets the no-password hint instead of the normal prompt.
        if (Main.panelSGLogin.user.ipLoginAccount.text.Contains(Main._8kry._mIjp("MSG_GUEST")))
        {
            Main.panelSGLogin.user.ipLoginPassword.defaultText = Main._8kry._mIjp("MSG_GUEST_NO_PASSWORD");//"游客没有密码";
        }
        else
        {
            Main.panelSGLogin.user.ipLoginPassword.defaultText = Main._8kry._mIjp("MSG_PASSWORD_TIPS");// "输入密码";
        }
        Main.panelSGLogin.user.ipLoginPassword.CheckIsEmpty();
        Main.panelSGLogin.user.cbLoginSelect.isChecked = false;
    }

    /// <summary>
    /// 删除帐号
    /// </summary>
    [Obfuscation(Exclude = true)]
    void OnClickDelete()
    {
        // Unity destroys the object only after the current frame's update. The coroutine is
        // started on the login panel's user object because coroutines stop with the object that
        // runs them.
        Destroy(this.gameObject);
        Main.panelSGLogin.user.StartCoroutine("RepositionAccountHis");
    }

    public static OneAccountHis NewInstance(GameObject goParent, string loginStr)
    {

        Object obj = Resources.Load("Static/Prefab/OneAccountHis") as GameObject;
        GameObject goTmp = (GameObject)Instantiate(obj, new Vector3(0, 0, 5), Quaternion.identity);

        goTmp.transform.parent = goParent.transform;
        goTmp.transform.localPosition = Vector3.zero;
        goTmp.transform.localScale = Vector3.one;

        OneAccountHis one = goTmp.GetComponent<OneAccountHis>();
        // Without this component the clone is destroyed and null is returned, so callers must
        // check the result.
        if (one != null)
        {
            one.loginName = loginStr;
        }
        else
        {
            Logger.LogWarning("OneAccountHis==null");
            Destroy(goTmp);
        }
        return one;
    }
}
