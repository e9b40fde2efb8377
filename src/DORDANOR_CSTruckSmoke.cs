/*
 * Starts the truck idle sound attached to this object, then each frame adds one smoke debris quad
 * at locatorSmoke.
 */
using UnityEngine;

public class DORDANOR_CSTruckSmoke : MonoBehaviour
{
	public Transform locatorSmoke;
	
	void Start()
	{
		SoundManager.instance.PlaySFX( "Truck - Idle", 1f, transform );	
	}
	
	void Update()
	{
		FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType( locatorSmoke.position, 1, "TruckSmoke");
	}
}
