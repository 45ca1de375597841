/*
 * Advances this object's particle system by real elapsed time each frame, so it keeps playing at
 * normal speed whatever Time.timeScale is.
 */
using UnityEngine;
public class ParticleSystemIgnoreTime : MonoBehaviour {
	ParticleSystem partSys = null;
	float pre = 0;
	
	// Update is called once per frame
	void Update () {
        float deltaTime = Time.realtimeSinceStartup - pre;
		pre = Time.realtimeSinceStartup;

        if (partSys != null)
		{
            // The arguments include child systems and continue from the current state instead of
            // restarting.
            partSys.Simulate(deltaTime, true, false);
		}
	}
	void Awake()
	{
		partSys = this.gameObject.GetComponent<ParticleSystem>();
		pre = Time.realtimeSinceStartup;
	} 
}
