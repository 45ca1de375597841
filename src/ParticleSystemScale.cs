/*
 * At start, multiplies the start size and start speed of every particle system under this object
 * by scaleSize and scaleSpeed. Each factor defaults to this object's local x scale when it is zero
 * or negative.
 */
using UnityEngine;

public class ParticleSystemScale : MonoBehaviour {

	public float scaleSize = -1;
	public float scaleSpeed = -1;
	public bool includeChild = true;
	public bool includeInactive = true;
	
	void Start () {

		if(scaleSize <= 0)
			scaleSize = this.gameObject.transform.localScale.x;
		if(scaleSpeed <= 0)
			scaleSpeed = this.gameObject.transform.localScale.x;

		ParticleSystem[] ps = this.gameObject.GetComponentsInChildren<ParticleSystem>(includeInactive);
		foreach(ParticleSystem p in ps)
		{
			p.startSize *= scaleSize;
			p.startSpeed *= scaleSpeed;
		}
	}
}
