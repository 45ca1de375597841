/*
 * Creates a prefab that shows text in up to five 16-character lines, one label each. It slides
 * each of the five mask sprites down to local y -580 over 6 seconds, each starting 6 seconds after
 * the one before. All five masks animate even when fewer lines are shown. Clicking the object
 * destroys it after 0.1 seconds.
 */
using UnityEngine;
using System.Reflection;

public class MoveFontAni : MonoBehaviour 
{
	[Obfuscation (Exclude = true)]
	public UILabel[] labelFont = new UILabel[5];
	[Obfuscation (Exclude = true)]
	public UISprite[] spritemMask = new UISprite[5];

	private int testInt = 1;

	public static MoveFontAni NewInstance( GameObject go, string showText)
	{
		GameObject newGo = GameObject.Instantiate(Resources.Load("Prefab/UI/MoveFontAni") as GameObject, new Vector3(0.0f, 0.0f, 5.0f), Quaternion.identity) as GameObject;
		
		newGo.transform.parent = go.transform;
		newGo.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
		newGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		MoveFontAni mfa = newGo.GetComponent<MoveFontAni>();
		
		if(mfa != null)
		{
			// index is the line count rounded up: 40 characters give 40 / 16 = 2 with remainder 8,
			// so 3 lines. Past 5 lines (80 characters), the rest of the text is not shown.
			int index = 0;
			if(showText.Length % 16 > 0)
			{
				index = showText.Length / 16 + 1;
			}
			else
			{
				index = showText.Length / 16;
			}

			if(index > 5)
			{
				index = 5;
			}
			
			for (int i =0;i<5;i++)
			{
				mfa.spritemMask[i].gameObject.SetActive(true);

				if(i < index)
				{
					if(i*16+16< showText.Length)
					{
						mfa.labelFont[i].text = showText.Substring(i*16,16);
					}
					else
					{
						mfa.labelFont[i].text = showText.Substring(i*16,showText.Length - i*16);
					}
					mfa.labelFont[i].gameObject.SetActive(true);
				}
				else
				{
					mfa.labelFont[i].gameObject.SetActive(false);
				}

				TweenPosition tl = mfa.spritemMask[i].gameObject.AddComponent<TweenPosition>();
				tl.from = mfa.spritemMask[i].transform.localPosition;
				tl.to = new Vector3(mfa.spritemMask[i].transform.localPosition.x,-580,-20);
				tl.delay = i *6f;
				tl.duration = 6f;
				tl.enabled = true;
			}
		}
		else 
		{
			Logger.LogWarning("MoveFontAni == null");
			GameObject.Destroy(newGo);
		}
		
		return mfa;
	}
	
	[Obfuscation(Exclude = true)]
	private void OnClick()
	{
		GameObject.Destroy (gameObject,0.1f);
	}
}
