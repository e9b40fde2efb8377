/*
 * Routes named string commands and shake amounts to the giant robot and the player camera, so
 * whatever invokes these methods decides when each robot attack starts.
 */
using UnityEngine;

public class DORDANOR_GiantRobot_AnimEvents : MonoBehaviour {

	public DORDANOR_GiantRobot robot;
	
	void Start () {
		
	}

	void PlaySoundFX(string inName)
	{
		robot.PlaySound(inName);
	}
	
	void ScreenShake(float inAmount)
	{ 
		DORDANOR_PlayerCamera.instance.ScreenShake(inAmount);
	}
	
	void AnimEvent(string inEvent)
	{
		// Names must match exactly. A name not listed here matches no case and does nothing.
		switch (inEvent)
		{
			case "SpawnRocks":
				robot.SpawnRocks();
				break;
			case "SpawnBombs":
				robot.SpawnBouncyBombs();
				break;
			case "FireMissiles":
				robot.FireMissiles();
				break;
			case "BeamOn":
				robot.BeamOn();
				break;
			case "BeamOff":
				robot.BeamOff();
				break;
			case "ScreenShake":
				robot.ScreenShake();
				break;	
			case "FireHead":
				robot.FireHead();
				break;
			case "CloseSantaWP":
				robot.CloseSantaWP();
				break;
		}
	}
	
}
