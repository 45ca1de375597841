/*
 * Spawns a sprite popup at local position v whose look depends on type. Type 1 shows "Pass", plays
 * OneSGSpriteShowAnimation1 and is destroyed after 1.2 seconds. Type 2 shows "money", plays
 * OneSGSpriteShowAnimation2 and is destroyed after 1 second. A missing component or Animation
 * destroys the copy and returns null.
 */
using UnityEngine;
using System.Reflection;

public class OneSGSpriteShowAnimation :  MonoBehaviour
{
	public  UISprite spriteShow;

	public static OneSGSpriteShowAnimation NewInstance(GameObject go, Vector3 v,int type)
	{
		GameObject newGO = GameObject.Instantiate(Resources.Load("Prefab/UI/OneSGSpriteShowAnimation") as GameObject,new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		
		newGO.transform.parent = go.transform;
		newGO.transform.localPosition = v;
		newGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		OneSGSpriteShowAnimation openCOOLOG = newGO.GetComponent<OneSGSpriteShowAnimation>();
			
		if(openCOOLOG != null)
		{
			if(openCOOLOG.animation != null)
			{
				// Any other type changes no sprite, plays nothing and schedules no destroy, yet
				// the component is still returned.
				if( type == 1 )
				{
					openCOOLOG.spriteShow.spriteName = "Pass";
					openCOOLOG.spriteShow.MakePixelPerfect();
					openCOOLOG.animation.Play("OneSGSpriteShowAnimation1");
					GameObject.Destroy(newGO,1.2f);
				}
				if( type == 2 )
				{
					openCOOLOG.spriteShow.spriteName = "money";
					openCOOLOG.spriteShow.MakePixelPerfect();
					openCOOLOG.animation.Play("OneSGSpriteShowAnimation2");
					GameObject.Destroy(newGO,1f);
				}
			}
			else
			{
				GameObject.Destroy(newGO);
				return null;
			}
		}
		else
		{
			GameObject.Destroy(newGO);
			return null;
		}
		
		return openCOOLOG;
	}
	
	[Obfuscation(Exclude = true)]
	private void OnAniEnd()
	{
		if(gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
