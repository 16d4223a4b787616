/*
 * On Start, destroys its object after the longest duration among its own and its children's
 * particle systems, or at once if there are none.
 */
using UnityEngine;

public class ParticleDestroyer : MonoBehaviour
{
	void Start()
	{
		float lifetime = 0;
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			lifetime = Mathf.Max(lifetime, particles.duration);
		}
		Destroy(gameObject, lifetime);
	}
}
