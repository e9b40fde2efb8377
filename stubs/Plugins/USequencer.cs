// Stand-in for the uSequencer cutscene plugin: a sequencer plays the events found under it on a
// timeline, frame by frame. Not the plugin; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class USequencerEvent : Attribute
{
	public USequencerEvent(string s) { }
}

public abstract class USEventBase : MonoBehaviour
{
	/// <summary>Seconds into the timeline when the event fires.</summary>
	public float FireTime;
	public float Duration { get; set; }
	public GameObject AffectedObject { get; set; }
	internal bool fired, ended;

	public abstract void FireEvent();
	public abstract void ProcessEvent(float runningTime);
	public virtual void EndEvent() { }
}

public class USSequencer : MonoBehaviour
{
	public float Duration { get; set; }
	public bool IsPlaying { get; private set; }
	public float RunningTime { get; private set; }

	List<USEventBase> Events()
	{
		List<USEventBase> list = new List<USEventBase>();
		List<Transform> open = new List<Transform> { transform };
		for (int i = 0; i < open.Count; ++i)
		{
			foreach (Transform t in open[i]) open.Add(t);
			USEventBase e = open[i].GetComponent<USEventBase>();
			if (e != null) list.Add(e);
		}
		list.Sort((a, b) => a.FireTime.CompareTo(b.FireTime));
		return list;
	}

	public void Play()
	{
		foreach (USEventBase e in Events()) e.fired = e.ended = false;
		RunningTime = 0;
		IsPlaying = true;
		Advance(0);
	}

	public void Stop()
	{
		IsPlaying = false;
		RunningTime = 0;
	}

	/// <summary>Fires and ends what lies before the new time.</summary>
	public void SkipTimelineTo(float time)
	{
		RunningTime = time;
		Advance(0);
	}

	void Update()
	{
		if (IsPlaying) Advance(Time.deltaTime);
	}

	void Advance(float dt)
	{
		RunningTime += dt;
		foreach (USEventBase e in Events())
		{
			if (!IsPlaying) return;
			if (!e.fired && RunningTime >= e.FireTime) { e.fired = true; e.FireEvent(); }
			if (!e.fired || e.ended) continue;
			if (RunningTime < e.FireTime + e.Duration) e.ProcessEvent(RunningTime - e.FireTime);
			else { e.ProcessEvent(Mathf.Max(e.Duration, 0)); e.ended = true; e.EndEvent(); }
		}
		if (RunningTime >= Duration) IsPlaying = false;
	}
}
