using UnityEngine;

[System.Serializable]
public class FigSpriteSlaveObject : FigEditableListItem {
	public bool disabled = false; //Renders/Updates this object or not.
	public GameObject slaveObject;
	public Vector3 offSet = Vector3.zero;
	public bool flipsWithMasterX = true;
	public bool flipsWithMasterY = true;
	public bool offsetFromFrames = false;
	public FigSpriteAnchor anchor = FigSpriteAnchor.CENTERCENTER;
	public bool controlRotation = false;
	public Transform lookAt;
	
	//We cache the slave Sprite as an optimization.
	[HideInInspector]
	public FigSprite slaveSprite;
}

/// <summary>
/// Concrete subclass of the generic list, giving Unity's serializer a non-generic type to store.
/// </summary>
[System.Serializable]
public class ListOfFigSpriteSlaveObjects : FigEditableList <FigSpriteSlaveObject> 
{
}
