/*
 * Shows one attribute row with old and new values. InitMenu instantiates the prefab under a parent
 * at local z -2 and returns its component, and SetData fills it. An empty spriteName shows the
 * plain head label. A non-empty one instead shows nzOBJ, the spriteOcc sprite named by it, and
 * labelHeadNZ. bool_type toggles the background sprite.
 */
using UnityEngine;

public class OneSGUpInfo : MonoBehaviour 
{
	public UILabel labelHead;			//装备属性文字描述
	public UILabel labelNew;			//新属性数值
	public UILabel labelOld;			//老属性数值
	public UISprite spriteBG;			//背景

	public UILabel labelHeadNZ;			//head description for number zero
	public UITexture nzTexture;			//number zero texture
	public GameObject nzOBJ;			//number zero object
	public UISprite spriteOcc;			

	public void SetData(string spriteName, string strHead , string strOld , string strNew , bool bool_type)
	{
		if( bool_type == true )
		{
			this.spriteBG.gameObject.SetActive(true);
		}
		else
		{
			this.spriteBG.gameObject.SetActive(false);
		}

		if (string.IsNullOrEmpty(spriteName))
		{
			this.nzOBJ.gameObject.SetActive(false);
			// nzTexture is hidden for an empty spriteName but not activated in the other branch,
			// so there it keeps its current state.
			this.nzTexture.gameObject.SetActive(false);
			this.labelHeadNZ.gameObject.SetActive (false);
			this.labelHead.gameObject.SetActive(true);
		}
		else 
		{
			this.labelHead.gameObject.SetActive(false);
			this.nzOBJ.gameObject.SetActive(true);
			spriteOcc.spriteName = spriteName;
			spriteOcc.gameObject.SetActive(true);
			this.labelHeadNZ.text = strHead;
			this.labelHeadNZ.gameObject.SetActive(true);
		}

		// labelHead's text is set in both branches, including while the label is hidden.
		this.labelHead.text = strHead;
		this.labelNew.text = strNew;
		this.labelOld.text = strOld;
	}

	public static OneSGUpInfo InitMenu(GameObject go)
	{
		GameObject newGo = GameObject.Instantiate(Resources.Load("Prefab/UI/OneSGUpInfo") as GameObject, new Vector3(0.0f, 0.0f, 5.0f), Quaternion.identity) as GameObject;

		newGo.transform.parent = go.transform;
		newGo.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
		newGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		return newGo.GetComponent<OneSGUpInfo>();
	}
}
