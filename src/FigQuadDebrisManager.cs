using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named kind of debris: how fast its quads fly out, how they fall and how long they last.
/// </summary>
[System.Serializable]
public class FigQuadDebrisType {
	public string name;
	public float speedMin = 1;
	public float speedMax = 4;
	public float gravity = -0.2f;
	public float life = 30;
}

/// <summary>
/// Spawns debris quads of a named type that fly out and fall over their life (in frames at
/// 30 a second); spent quads are reused.
/// </summary>
public class FigQuadDebrisManager : MonoBehaviour {
	public static FigQuadDebrisManager instance;
	public FigQuadDebrisType[] debrisTypes;
	public int maxDebris = 400;

	class Debris {
		public Transform quad;
		public FigQuadDebrisType type;
		public Vector3 velocity;
		public float age;
	}
	List<Debris> live = new List<Debris>();
	List<Transform> spare = new List<Transform>();

	void Awake() {
		instance = this;
	}

	public void AddQuadDebrisAtPosWithType(Vector3 inPos, int inCount, string inType) {
		FigQuadDebrisType type = null;
		if(debrisTypes != null) type = System.Array.Find(debrisTypes, t => t.name == inType);
		if(type == null) {
			Debug.LogError("FigQuadDebrisManager: no debris type " + inType);
			return;
		}
		for(int i = 0; i < inCount && live.Count < maxDebris; i++) {
			Transform quad;
			if(spare.Count > 0) {
				quad = spare[spare.Count - 1];
				spare.RemoveAt(spare.Count - 1);
				quad.gameObject.SetActive(true);
			} else {
				quad = new GameObject("Debris").transform;
				quad.parent = transform;
			}
			quad.position = inPos;
			float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
			float speed = Random.Range(type.speedMin, type.speedMax);
			Debris d = new Debris();
			d.quad = quad;
			d.type = type;
			d.velocity = new Vector3(Mathf.Cos(angle) * speed, Mathf.Sin(angle) * speed, 0);
			live.Add(d);
		}
	}

	void Update() {
		if(FigGame.paused) return;
		float step = FigGame.instance != null ? FigGame.instance.speedPercent : 1;
		for(int i = live.Count - 1; i >= 0; i--) {
			Debris d = live[i];
			d.age += step;
			d.velocity.y += d.type.gravity * step;
			d.quad.position += d.velocity * step;
			if(d.age >= d.type.life) {
				d.quad.gameObject.SetActive(false);
				spare.Add(d.quad);
				live.RemoveAt(i);
			}
		}
	}
}
