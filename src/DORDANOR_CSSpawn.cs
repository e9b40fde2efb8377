/*
 * For about the first half second, each frame spawns 10 pooled explosions around this object at
 * random directions and at distances from 1 to 200.
 */
using UnityEngine;

public class DORDANOR_CSSpawn : MonoBehaviour
{
	public GameObject prefabExplosion;
	
	private float time;
	void Update ()
	{
		if( time <= 0.5f)
		{
			time += Time.deltaTime;
			
			for(int i = 0; i < 10; i++)
			{
				// Integer Random.Range gives whole degrees from 0 to 359.
				float dir = Random.Range(0, 360);
				float dist = Random.Range(1f, 200f);
				
				float x = transform.position.x;
				float y = transform.position.y;
				
				x += Mathf.Cos(dir * (Mathf.PI/180))*dist;
				y += Mathf.Sin(dir * (Mathf.PI/180))*dist;

	            PoolManager.Pools["ExplosionFX"].Spawn( prefabExplosion.transform, new Vector3( x, y, 0f), Quaternion.identity);
			}
		}
	}
}
