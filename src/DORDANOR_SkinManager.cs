using UnityEngine;

/// <summary>
/// Holds the active skin of the world.
/// </summary>
public class DORDANOR_SkinManager : MonoBehaviour
{
	public static DORDANOR_SkinManager instance;
	public DORDANOR_SkinItem activeSkinItem = new DORDANOR_SkinItem();

	void Awake()
	{
		instance = this;
	}
}
