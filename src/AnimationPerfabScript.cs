/*
 * Removes its own game object on one of three triggers: a timer set in Awake when deadTime is
 * positive, the attached legacy animation no longer playing, or a ForceEnd call.
 */
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class AnimationPerfabScript : MonoBehaviour
{
	public float deadTime;
	
	public float moveSpeed;
	
	public float flyWidth = 0f;
	
	public Vector3 offset = new Vector3(0, -50, -40);
	
	public bool rotation;
	
	public float scale = 1.0f;
	
	public bool upAndDown;//飞机上下飞

    public bool flyAngle = true;//是否有飞机转向
	void Awake ()
	{
        if (deadTime > 0)
		    Destroy(this.gameObject, deadTime);
	}
	
	void Update ()
	{
	    if(animation!=null && !animation.isPlaying)
		{		
			Destroy(gameObject);
		}
	}
	
	void ForceEnd()
	{
		Destroy(gameObject);	
	}
}
