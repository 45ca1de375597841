/*
 * Loads the effect named by effectName under this object when the object is enabled and no effect
 * is held. On disable the effect is destroyed and forgotten only if effectDestroyAfterDisable is
 * set, so the next enable loads a new one; otherwise the same effect is kept.
 */
using UnityEngine;

public class LoadEffect : MonoBehaviour
{
	public float effectDestroyTime;
	public bool effectFlip;
	public bool effectDestroyAfterDisable;
	public string effectName = string.Empty;
	public Vector3 effectPos = Vector3.zero;
	public float effectScale = 1.0f;
	private GameObject effectOBJ;

	void OnEnable()
	{
		if (this.effectOBJ == null && !string.IsNullOrEmpty (this.effectName)) 
		{
			this.effectOBJ = ResourceManager.LoadEffect (this.effectName, base.transform, this.effectPos, this.effectScale, this.effectDestroyTime, this.effectFlip);
		}
	}

	void OnDisable()
	{
		if (this.effectDestroyAfterDisable && this.effectOBJ != null) 
		{
			GameObject.Destroy (this.effectOBJ);
			this.effectOBJ = null;
		}
	}

	public void ChangeEffectScale(Vector3 scale)
	{
		this.effectOBJ.transform.localScale = scale;
	}
}
