/*
 * Builds a ribbon mesh behind a moving object in a horizontally wrapping world. Each pumped update
 * adds a trail point or slides the newest one, depending on distance moved and bend angle, and
 * drops points older than lifeTime. It wraps point x using the same 560 and 2000 camera thresholds
 * as DORDANOR_WrapTransform and marks breaks where neighbours end up 1000 or more apart. It then
 * rebuilds the whole mesh: two vertices per point, sized by a scale-up and fade curve, joined by
 * two triangles per unbroken segment. The mesh's GameObject lives under trailGroup from OnEnable
 * until OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeTrailRenderer : FigPumpObject {

	Transform camTrans;
	
	public float emitTime;
	public bool emit = true;
	public float lifeTime = 1;
	public float uvLengthScale = 0.01f;
	/// <summary>
	/// A new point needs movement above minVertexDistance plus either a bend over maxAngle degrees
	/// or a move over maxVertexDistance; otherwise the last point slides along.
	/// </summary>
	public float minVertexDistance = 0.1f;
	public float maxVertexDistance = 10f;
	public float maxAngle = 3f;

	public Material material;

	public Transform trailGroup;

	/// <summary>
	/// Age at which the width starts shrinking linearly, reaching zero at lifeTime.
	/// </summary>
	public float lifeBeforeFade = 0;

	/// <summary>
	/// Age over which a new point grows from minScale upward.
	/// </summary>
	public float scaleUpTime = 0;

	public float fullScale;
	public float minScale;
	
	/// <summary>
	/// Each point's width is fullScale plus a random amount from 0 to scaleRand.
	/// </summary>
	public float scaleRand;

	public Color[] colors;

	public float[] sizes;

	List<Point> points = new List<Point>();

	GameObject trailObject;

	Vector3 lastPosition;
	Vector3 lastCameraPosition1;
	Vector3 lastCameraPosition2;

	float lastRebuildTime = 0;


	bool lastFrameEmit = true;

	void Start () {
		camTrans = DORDANOR_PlayerCamera.instance.transform;
		PumpRegister(UpdateType.Update, 5);
		
		lastPosition = transform.position;
		// The trail object is OnEnable's, which runs first.
	}

	void OnEnable()
	{
		lastPosition = transform.position;

		// Each enable creates a fresh trail object, owned by this component and destroyed in
		// OnDisable.
		trailObject = new GameObject("Trail");
		trailObject.transform.parent = trailGroup;
		// Vertices are built from world positions, so the trail object is placed at the world
		// origin with no rotation.
		trailObject.transform.position = Vector3.zero;
		trailObject.transform.rotation = Quaternion.identity;
		trailObject.transform.localScale = Vector3.one;

		trailObject.AddComponent(typeof(MeshFilter));
		trailObject.AddComponent(typeof(MeshRenderer));
		trailObject.renderer.material = material;
	}

	void OnDisable()
	{
		Destroy(trailObject);
	}

	public void AddFlatPoint(bool inLineBreak = false)
	{
		Point p = new Point();
		p.position = transform.position;
		// A flat point sits on y 0, and both of its edge vertices are kept at y 0.
		p.position.y = 0;
		p.flat = true;
		
		p.lineBreak = inLineBreak;

		p.timeCreated = Time.time;

		p.size = fullScale + Random.Range(0 , scaleRand);
			
		points.Add(p);

		lastPosition = transform.position;
	}

	public void AddPoint()
	{
			Point p = new Point();
			p.position = transform.position;
			p.timeCreated = Time.time;

			p.size = fullScale + Random.Range(0, scaleRand);
			
			points.Add(p);

			lastPosition = transform.position;
	}

	public override void PumpUpdate(float deltaTime)
	{
		if(Camera.main == null)
			return;

		float dist = (lastPosition - transform.position).magnitude;

		if(emit == true)
		{
			if(dist > minVertexDistance)
			{	
				bool createNewNode = false;

				// With fewer than three points no bend can be measured, so every move past
				// minVertexDistance adds a point.
				if(points.Count < 3)
				{
					createNewNode = true;
				}
				else
				{
					// The bend is the angle, in degrees, between the last two segments.
					Vector3 a = points[points.Count - 2].position - points[points.Count - 3].position;
					Vector3 b = points[points.Count - 1].position - points[points.Count - 2].position;
					
					if(Vector3.Angle(a, b) > maxAngle || dist > maxVertexDistance)
					{
						createNewNode = true;
					}
				}

				if(createNewNode == true)
				{
					Point p = new Point();
					p.position = transform.position;
					p.timeCreated = Time.time;
					p.size = fullScale + Random.Range(0, scaleRand);
					
					points.Add(p);

					lastPosition = transform.position;
				}
				else
				{
					// Otherwise the newest point follows the object and its age restarts, so a
					// straight run stays one growing segment.
					points[points.Count - 1].position = transform.position;
					points[points.Count - 1].timeCreated = Time.time;
				}
			}
			else if(points.Count > 0)
			{
				// Even small moves keep the newest point on the object and keep it young.
				points[points.Count - 1].position = transform.position;
				points[points.Count - 1].timeCreated = Time.time;
			}
		}

		lastFrameEmit = emit;

		float camX = camTrans.position.x;

		lastRebuildTime = Time.time;

		List<Point> deleted = new List<Point>();
		
		
		int i = 0;
			foreach (Point p in points)
			{
				// Expired points are collected first and removed afterward, because the list
				// cannot change during foreach.
				if(Time.time - p.timeCreated > lifeTime)
				{
					deleted.Add(p);
				}

				i++;
			}
		
		foreach(Point p in deleted)
		{
			points.Remove(p);
		}

		deleted.Clear();


		if (points.Count > 1)
		{
				// Two vertices per point and six indices per segment: 5 points give 10 vertices
				// and 24 indices.
				Vector3[] newVertices = new Vector3[points.Count * 2];
				Vector2[] newUV = new Vector2[points.Count * 2];
				int[] newTriangles = new int[(points.Count - 1) * 6];

			{
				i = 0;
				float time = 0;

				Mesh m = (trailObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
				
				foreach(Point p in points)
				{
					
					// Positions are wrapped in place, so the stored trail itself follows the world
					// wrap.
					if(p.position.x > DORDANOR_PlayerCamera.worldWidth)
						p.position.x -= DORDANOR_PlayerCamera.worldWidth;
					
					if(p.position.x < 0)
						p.position.x += DORDANOR_PlayerCamera.worldWidth;
					
					if(camX <= 560 && p.position.x >= 2000)
						p.position.x -= DORDANOR_PlayerCamera.worldWidth;
					
					if(camX >= 2000 && p.position.x <= 500)
						p.position.x += DORDANOR_PlayerCamera.worldWidth;

				}
				
				foreach(Point p in points)
				{
					if(i > 0)
					{
						Point prev = points[i - 1];
					
						// A gap of 1000 or more means the neighbours sit on opposite sides of a
						// wrap; both are marked as breaks, and nothing clears the marks.
						if(Mathf.Abs(p.position.x - prev.position.x) >= 1000)
						{
							p.lineBreak = true;
							prev.lineBreak = true;
						}
					}
					i++;
				}

				i = points.Count - 1;
				
				for(; i >= 0 ; i--)
				{
					Point newp = points[i];

					float t = (Time.time - newp.timeCreated) / lifeTime;

					float s = newp.size;

					// Strictly inside the scale-up time, so a zero time never divides zero by zero.
					if(Time.time - newp.timeCreated < scaleUpTime)
					{
						// Width grows with age and is clamped to minScale..fullScale: a size of 2,
						// scaleUpTime 0.5 and age 0.25 give 1.
						s = Mathf.Clamp((newp.size * (Time.time - newp.timeCreated) / scaleUpTime), minScale, fullScale);
					}
					else if(Time.time - newp.timeCreated >= lifeBeforeFade)
					{
						// Fade fraction: lifeBeforeFade 0.5, lifeTime 1 and age 0.75 give f = 0.5,
						// halving the width.
						float f = (Time.time - newp.timeCreated - lifeBeforeFade) /  (lifeTime - lifeBeforeFade);
						s *= 1 - f;
					}
					
					Vector3 vect = Vector3.zero;
					
					// The first point takes its direction from the next point and every other
					// point from the previous one; the cross product gives a perpendicular in the
					// xy plane.
					if(i == 0)
						vect =  newp.position - points[i + 1].position;
					else
						vect =  points[i - 1].position - newp.position;
					
					Vector3 av = Vector3.Cross(vect, Vector3.forward * -1).normalized;
						
					
					newVertices[i*2] = (newp.position + av * (s * 0.5f));	
					// Edge vertices at or above y 0 are pressed down to y 0, and flat points are
					// pressed down regardless.
					if(newp.flat || newVertices[i*2].y >= 0)
						newVertices[i*2].y = 0;
					
					newVertices[i*2 + 1] = (newp.position + -av * (s * 0.5f));
					if(newp.flat || newVertices[i*2 + 1].y >= 0)
						newVertices[i*2 + 1].y = 0;

					
					// When the previous point is a break, this segment's six indices stay 0 and
					// form degenerate triangles, so no strip joins across the wrap.
					if(i > 0 && points[i-1].lineBreak == false)
					{
						float segmentDist = 1;
						
						// curDistance is set only once, from the previous point's value plus 1,
						// and uvLengthScale turns it into the v texture coordinate.
						if(newp.curDistance == 0)
							newp.curDistance = points[i-1].curDistance + segmentDist;

						newTriangles[(i-1)*6] = (i*2 - 2); //1st Triangle 
						newTriangles[(i-1)*6 + 1] = (i*2 - 1); 
						newTriangles[(i-1)*6 + 2] = (i*2);  
						
						newTriangles[(i-1)*6 + 3] = (i*2 + 1); //2nd Triangle 
						newTriangles[(i-1)*6 + 4] = (i*2); 
						newTriangles[(i-1)*6 + 5] = (i*2 - 1); 
						
					}

					newUV[i*2] = new Vector2(0,  newp.curDistance *  uvLengthScale);
					newUV[i*2 + 1] = new Vector2(1, newp.curDistance * uvLengthScale);
					
				}
				
				// The mesh is cleared before new data is assigned, since the new vertex count can
				// fall short of the old triangles' indices.
				m.Clear();
				
				m.vertices = newVertices;
				m.triangles = newTriangles;			
				m.uv = newUV;
		}
	}
		
		
	}
	
/// <summary>
/// One trail sample: position, creation time for aging, width, and flags for flat placement and
/// wrap breaks.
/// </summary>
public class Point {

	public float timeCreated;
	public Vector3 position;

	public bool lineBreak;

	public float curDistance;

	public float size;

	public bool flat;
}
}
