/*
 * Every objSpawnDelay seconds, instantiates a random prefab from objList at a random point offset
 * from this object and parents it here. After mainObjDelay seconds, it instantiates mainObj once
 * at the same horizontal offset.
 */
using UnityEngine;

public class DORDANOR_CSDebrisSpawner : MonoBehaviour
{
	private Transform myTransform;
	
	public GameObject[] objList;
	public int objSpawnCount;
	public float objSpawnDelay;
	private float objDelay;
	private int currentSpawnCount;
	public Vector2 min;
	public Vector2 max;
	
	private GameObject mainObject;
	public GameObject mainObj;
	public GameObject xmas2Obj;
	public float mainObjDelay;
	bool mainHasSpawned;
	
	void Start()
	{
		myTransform = transform;
		mainObject = mainObj;
		
		// Both x bounds are equal, so x is fixed: on a 1024-wide screen objects appear 576 to the
		// right of this object, with y anywhere within half the screen height above or below.
		min.x = -Screen.width/2 - 64;
		max.x = -Screen.width/2 - 64;
		
		min.y = Screen.height/2;
		max.y = -Screen.height/2;
	}
	
	void Update()
	{
		if( objDelay <= 0)
		{	
			// The first spawn happens on the first frame, and the <= test gives objSpawnCount + 1
			// objects in all.
			if( currentSpawnCount <= objSpawnCount )
			{
				int objIndex = Random.Range(0, objList.Length );
				GameObject pfb = objList[objIndex];
				Vector3 position = new Vector3( Random.Range( myTransform.position.x-min.x, myTransform.position.x-max.x), Random.Range( myTransform.position.y-min.y, myTransform.position.y-max.y), pfb.transform.position.z);
				GameObject newObj = (GameObject)Instantiate( pfb, position, Quaternion.identity);
	            newObj.transform.parent = myTransform;
			}
			currentSpawnCount++;
			objDelay = objSpawnDelay;
		}
		else
		{
			objDelay -= Time.deltaTime;
		}
		
		if( mainObjDelay <= 0)
		{
			if( mainHasSpawned == false )
			{
				mainHasSpawned = true;
				GameObject newObj = (GameObject)Instantiate( mainObject, new Vector3( myTransform.position.x-min.x, myTransform.position.y, mainObject.transform.position.z), Quaternion.identity);
	            newObj.transform.parent = myTransform;
			}
		}
		else
		{
			mainObjDelay -= Time.deltaTime;
		}
	}
	
}
