/*
 * Gates a menu button on the Account object's LV reaching reqLv, a test held in _DD7S. On enable,
 * RefreshMenu shows goActiveShows and hides the limit label when the test passes, and does the
 * reverse when it fails. On click, a failed test passes notActiveTips to Main._IRna, and the
 * attached UIButtonTween and UIButtonActivate are enabled or disabled to match.
 */
using UnityEngine;
using System.Reflection;

public class ShowTips : MonoBehaviour
{
    public int reqLv = 0;
    public GameObject[] goActiveShows;
    public UILabel labelLimitLV;

    /// <summary>
    /// notActiveShow is passed through Main._8kry._mIjp at Start, while notActiveTips goes
    /// unchanged to Main._IRna.
    /// </summary>
    public string notActiveTips = "编辑你的尚未达到指定等级时候的提示语,MSG_XXXXXX";

    public string notActiveShow = "编辑你的尚未达到指定等级时候的显示词,MSG_XXXXXX";

    void Start()
    {
        if (labelLimitLV != null)
        {
            labelLimitLV.text = Main._8kry._mIjp(notActiveShow);
        }
    }
    void OnClick()
    {

        UIButtonTween bt = this.gameObject.GetComponent<UIButtonTween>();
        UIButtonActivate ba = this.gameObject.GetComponent<UIButtonActivate>();
        bool ret = _DD7S;
        if (!ret)
        {
            Main._IRna(notActiveTips);
        }
        if (bt != null)
        {
            bt.enabled = ret;
        }

        if (ba != null)
        {
            ba.enabled = ret;
        }
    }
    [Obfuscation(Exclude = true)]
    public bool _DD7S
    {
        get
        {
            NetDataObject p = Main._8kry._401g("Account") as NetDataObject;
            // A missing Account object counts as not reached.
            return p != null && p._KQ0G("LV") >= reqLv;
        }
    }
    void OnEnable()
    {
        RefreshMenu();
    }
    public void RefreshMenu()
    {
        bool show = _DD7S;
        // Every entry must be non-null. SetActive is called only when the state actually differs.
        for (int i = 0; i < goActiveShows.Length; ++i)
        {
            if (goActiveShows[i].activeSelf != show)
                goActiveShows[i].SetActive(show);
        }
        // The label is shown exactly when the level test fails.
        if (labelLimitLV != null && labelLimitLV.gameObject.activeSelf == show)
        {
            labelLimitLV.gameObject.SetActive(!show);
        }
    }

}
