/*
 * Places background objects once at start along a strip. Each position steps right from the last
 * one and wraps to 0 past the world width. Each object uses a random prefab, gets a parallax
 * divider, and is spawned from a named pool or instantiated under the camera or this object. A
 * quality setting can divide the object count.
 */
using UnityEngine;

public class DORDANOR_BgObjectSpawner : MonoBehaviour
{
	public Camera camera;
	public GameObject[] spawnObject;
	public int parallaxDividerMin;
	public int parallaxDividerMax;
	public int objectCount;
	public int spawnedCount;
	public string poolName;
	public bool useRandom;
	public Vector2 min;
	public Vector2 max;
    public string objectMaxQualityValueName;
	
	private float lastX;
	private float lastY;
    
    void Start()
    {
		Vector3 spawnPos = Vector3.zero;
		GameObject thisObj = null;
		
		lastX = 0f;
		lastY = 0f;

        int maxSet = 1;
        if(objectMaxQualityValueName != string.Empty )
        {
            maxSet = FigQualityManager.instance.GetVar(objectMaxQualityValueName).Int();
        }

        // With objectCount 20 and a quality value of 2, 10 objects are placed; spawnedCount
        // records the reduced number.
        objectCount = objectCount / maxSet;
        spawnedCount = objectCount;
		for (int i = 0; i < objectCount; i++)
		{
		    if (useRandom)
		    {
		        float randX = Random.Range(min.x, max.x);
		        float randY = Random.Range(min.y, max.y);
		        // With min.x 10, max.x 30 and lastX 100, x falls between 110 and 130; z comes from
		        // the first prefab, so spawnObject must not be empty.
		        spawnPos = new Vector3( randX + lastX, randY, spawnObject[0].transform.position.z);
		    }
		    else
		    {
                spawnPos = new Vector3(min.x + lastX, min.y, spawnObject[0].transform.position.z);
		    }

            // Positions past the world's width restart at 0, so later objects wrap to the start of the strip.
            if (spawnPos.x > DORDANOR_PlayerCamera.worldWidth)
            {
                spawnPos.x = 0;
            }

            lastX = spawnPos.x;

			if( spawnObject.Length > 0)
			{
				int objectIndex = Random.Range( 0 , spawnObject.Length );
				thisObj = spawnObject[objectIndex];
			}
			
			if( parallaxDividerMin == 0)
			{
				// The divider is set on the prefab itself, so the spawned copy carries it; integer
				// Random.Range excludes the upper bound, giving 2 or 3 here.
				thisObj.GetComponent<DORDANOR_WrapTransform>().parallaxDivider = Random.Range(2, 4);
			}
			else
			{
				thisObj.GetComponent<DORDANOR_WrapTransform>().parallaxDivider = Random.Range(parallaxDividerMin, parallaxDividerMax);
			}
			
			if( poolName != string.Empty)
			{
				PoolManager.Pools[poolName].Spawn(thisObj.transform, spawnPos, Quaternion.identity );
			}
			else
			{
				thisObj.GetComponent<DORDANOR_WrapTransform>().enabled = false;
				GameObject newObject = (GameObject)Instantiate( thisObj, spawnPos, Quaternion.identity);
				if( camera != null)
				{
					newObject.transform.parent = camera.transform;
				}
				else
				{
					newObject.transform.parent = transform;
				}
			}
		}
    }
}
