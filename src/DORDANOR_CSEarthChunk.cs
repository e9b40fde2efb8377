/*
 * Converts angle, in degrees, and speed to a fixed velocity, then moves and spins per second;
 * angle 90 with speed 10 rises at 10 per second.
 */
using UnityEngine;

public class DORDANOR_CSEarthChunk : MonoBehaviour {

	public float angle;
	public float speed;
	public float spin;
	
	private float vX;
	private float vY;
	
	void Start()
	{
		float a = angle * (Mathf.PI/180f);
		vX = Mathf.Cos(a)*speed;
		vY = Mathf.Sin(a)*speed;	
	}
	
	void Update()
	{
		transform.position = transform.position + new Vector3(vX*Time.deltaTime,vY*Time.deltaTime,0f);
		
		transform.Rotate(0f,0f,spin*Time.deltaTime);
	}
}
