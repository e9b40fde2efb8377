// The start's build of the scene "DORDANOR_Main".
using UnityEngine;

public static class GameScene
{
	public const string name = "DORDANOR_Main";

	public static void Build()
	{
	}
}
