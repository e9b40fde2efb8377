using UnityEngine;

/// <summary>
/// Spit from the worm: flies at speed (units a frame) along its rotation until its life (in frames)
/// runs out or it hits an actor, then goes back to its pool. Its object's tag ("WojiraSpit1") tells
/// the actor what hit it.
/// </summary>
public class DORDANOR_Projectile_Spit : MonoBehaviour
{
	public float speed;
	public float life = 45;
	public string poolName = "Spit";
	float age;

	void OnSpawned()
	{
		age = 0;
	}

	void Update()
	{
		if (FigGame.paused)
			return;
		float step = FigGame.instance.speedPercent;
		transform.position += transform.right * (speed * step);
		age += step;
		if (age >= life)
			Remove();
	}

	void OnTriggerEnter(Collider inCollider)
	{
		if (inCollider.GetComponent<DORDANOR_ActorBase>() != null)
			Remove();
	}

	void Remove()
	{
		PoolManager.Pools[poolName].Despawn(transform);
	}
}
