/*
 * Returns this explosion to the ExplosionFX pool as soon as any animation of its sprite finishes,
 * through a delegate registered at start.
 */
using UnityEngine;

public class DORDANOR_CSExplosion : MonoBehaviour
{
	public FigSprite sprite;

	// Use this for initialization
	void Start()
	{
		sprite.RegisterAnimFinishedDelegate( new FigSprite.delegateAnimFinished( DieFromAnimFinish ));
	}

	void Despawn()
	{
		PoolManager.Pools["ExplosionFX"].Despawn( transform );
	}

	public void DieFromAnimFinish(string inAnimSetName, string inAnimName)
	{
		Despawn();
	}


}
