using UnityEngine;

/// <summary>
/// Starts the store (FigSync's billing, whose events nothing else wires) and answers whether the
/// game service is signed in. analytics switches the Lumos events on.
/// </summary>
public class DORDANOR_PluginManager : MonoBehaviour
{
	public static DORDANOR_PluginManager instance;
	public bool analytics;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		FigSync.instance.StoreKitInit();
	}

	public bool IsGameServiceAuthenicated()
	{
		return FigSync.instance.IsGameServicesAuthorized();
	}
}
