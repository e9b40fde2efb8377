/*
 * Casts five parallel rays 150 units along the object's up axis, spread from -15 to +15 along its
 * right axis and tested against layer 16 only, and tells the parent player whether any of them
 * hits.
 */
using UnityEngine;

public class DORDANOR_HeadDetect : MonoBehaviour
{
	public DORDANOR_Player parentPlayer;
	
	public int detectAmount = 0;	
	
	public void Update()
	{
		int layerMask = (1 << 16);
		if(Physics.Raycast(transform.position+transform.right*15, transform.up, 150, layerMask) ||
		   Physics.Raycast(transform.position-transform.right*15, transform.up, 150, layerMask) ||
		   Physics.Raycast(transform.position+transform.right*7.5f, transform.up, 150, layerMask) ||
		   Physics.Raycast(transform.position-transform.right*7.5f, transform.up, 150, layerMask) ||
		   Physics.Raycast(transform.position, transform.up, 150, layerMask))
		{
			// detectAmount latches the last state, so foodDetected is written only when the result
			// changes.
			if(detectAmount == 0)
			{
				parentPlayer.foodDetected = true;
				detectAmount = 1;
			}
		}
		else
		{
			if(detectAmount == 1)
			{
				parentPlayer.foodDetected = false;
				detectAmount = 0;
			}
		}
	}
}
