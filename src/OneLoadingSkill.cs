/*
 * Fills one skill entry on a loading screen: sets the type and name labels, re-shows either label
 * if it was hidden, then loads the icon from the "Skill" image group.
 */
using UnityEngine;

public class OneLoadingSkill : MonoBehaviour {

    public UILabel skillType;

    public UILabel skillName;

    public UITexture icon;

    public void SetData(string typeText, string nameText, string iconName)
    {
        skillType.text = typeText;
        if(!skillType.gameObject.activeSelf)
        {
            skillType.gameObject.SetActive(true);
        }
        skillName.text = nameText;
        if(!skillName.gameObject.activeSelf)
        {
            skillName.gameObject.SetActive(true);
        }
        ResourceManager.LoadImage("Skill", iconName, icon);
    }
}
