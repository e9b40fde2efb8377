using UnityEngine;

/// <summary>
/// Passes trigger hits on a child collider to the actor that owns it.
/// </summary>
public class DORDANOR_ObjPassCollision : MonoBehaviour {

	//This is a hack so that I can have enemies colliders fire trigger on tricks
	public DORDANOR_ActorBase parentObj;
	
	void OnTriggerEnter(Collider inCollider) {
		
		parentObj.OnTriggerEnter(inCollider);
		
	}
	
}
