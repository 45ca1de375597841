/*
 * Moves the object along a projectile path in local space, starting from its Awake position. x and
 * z advance at constant speed, while y follows start + vy·t + ½·g·t². Elapsed time is scaled by
 * timeScale and clamped to duration.
 */
using System.Reflection;
using UnityEngine;

[ObfuscationAttribute(Exclude = true)]
public class ParabolaScript : MonoBehaviour
{
    public float g = -98.0f;
    // 纵向速度会改变，横向速度保持恒定
    public Vector3 speed = new Vector3(0, 100, 0);
    // 飞行时间
    public float duration = 1.0f;
    public float timeScale = 1.0f;
    private float mDeltaTime = 0.0f;
    private Vector3 mStartPosition;
		private void Awake()
    {
		mStartPosition = transform.localPosition;
    }
    
    // Update is called once per frame
    void Update ()
    {
	    mDeltaTime += Time.deltaTime * timeScale;
	    if (mDeltaTime > duration)
	    {
		    // Clamping freezes the object at the end point; with defaults y ends 100 − 49 = 51
		    // above start.
		    mDeltaTime = duration;
	    }
	    transform.localPosition = new Vector3( 
		    mStartPosition.x + speed.x * mDeltaTime, 
		    mStartPosition.y + speed.y * mDeltaTime + 0.5f * g * mDeltaTime * mDeltaTime,
		    mStartPosition.z + speed.z * mDeltaTime);
    }
}
