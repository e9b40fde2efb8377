/*
 * Base component that FigSave finds by matching figSaveFileID and calls with itself. Save or Load
 * stores that FigSave, then runs the virtual SaveData or LoadData, whose keys are prefixed with
 * figSaveMyID and an underscore.
 */
using UnityEngine;

public class FigSaveObject : MonoBehaviour
{
	//This is a Base Class that can be inheritted by any MonoBehavior for use with FigSave.

	public string figSaveFileID;
	/// <summary>
	/// Objects that share a file need distinct IDs, since this prefix is all that keeps their keys
	/// apart.
	/// </summary>
	public string figSaveMyID;
	
	private FigSave saveFileObject;

	public string myString;
	
	public FigSaveField[] saveFields;
	public bool saveFieldsCollapsed = false;

	/// <summary>
	/// With figSaveMyID "door1", the key "TestString" is stored as "door1_TestString".
	/// </summary>
	public void SaveString(string inKey, string inValue)
	{
		saveFileObject.SaveString(figSaveMyID + "_" + inKey, inValue);
	}

	public string LoadString(string inKey, string inDefault)
	{
		return saveFileObject.LoadString(figSaveMyID + "_" + inKey, inDefault);
	}
	
	public void Save(FigSave inSaveFileObject)
	{
		saveFileObject = inSaveFileObject;
		
		SaveData();
	}

	public void Load(FigSave inSaveFileObject)
	{
		saveFileObject = inSaveFileObject;
		
		LoadData();
	}
	
	public virtual void SaveData()
	{
		SaveString("TestString", "WOOOOO");
	}

	public virtual void LoadData()
	{
		myString = LoadString("TestString", "WOOOOOO NOT FOUND");
	}
}
