using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game singleton: pauses play and pumps every registered FigPumpObject once a frame, lower
/// priority first, while not paused. speedPercent and frameRateMult are per-frame multipliers that
/// are 1 at 30 frames a second; slowMoMult (1 normal, lowered for slow motion) scales speedPercent.
/// </summary>
public class FigGame : MonoBehaviour {
	public static FigGame instance;
	public static bool paused = false;
	public static bool logging = true;

	public float speedPercent = 1;
	public float frameRateMult = 1;
	public float slowMoMult = 1;

	class Pump {
		public FigPumpObject obj;
		public int priority;
	}
	static Dictionary<UpdateType, List<Pump>> pumps = new Dictionary<UpdateType, List<Pump>>();

	void Awake() {
		instance = this;
	}

	public static void Log(string inMessage) {
		if(logging) Debug.Log(inMessage);
	}

	/// <summary>
	/// Registering again only changes the priority; objects of equal priority run in the order they
	/// registered.
	/// </summary>
	public static void RegisterPump(UpdateType inType, FigPumpObject inObj, int inPriority) {
		UnregisterPump(inType, inObj);
		if(!pumps.ContainsKey(inType)) pumps[inType] = new List<Pump>();
		List<Pump> list = pumps[inType];
		int at = list.FindLastIndex(p => p.priority <= inPriority) + 1;
		list.Insert(at, new Pump { obj = inObj, priority = inPriority });
	}

	public static void UnregisterPump(UpdateType inType, FigPumpObject inObj) {
		if(pumps.ContainsKey(inType)) pumps[inType].RemoveAll(p => p.obj == (object)inObj);
	}

	public void PauseGame() {
		paused = true;
		Time.timeScale = 0;
	}

	public void UnpauseGame() {
		paused = false;
		Time.timeScale = 1;
	}

	void Update() {
		frameRateMult = Time.deltaTime * 30f;
		speedPercent = frameRateMult * slowMoMult;
		if(paused || !pumps.ContainsKey(UpdateType.Update)) return;

		foreach(Pump p in pumps[UpdateType.Update].ToArray()) {
			// Destroyed objects leave the pump; inactive ones are skipped until they come back.
			if(p.obj == null) { UnregisterPump(UpdateType.Update, p.obj); continue; }
			if(p.obj.gameObject.activeInHierarchy && p.obj.enabled) p.obj.PumpUpdate(Time.deltaTime);
		}
	}
}
