// Stand-in for the Audio Toolkit plugin (AudioController, AudioObject): named sounds play as
// AudioObject objects, tracked until they stop, in categories with volumes. There is no sound
// device: playing is state and a log line. Not the plugin; see README.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	public string audioID;
	public string category;
	public float volume = 1;
	public float pitch { get; set; }
	public bool paused;
	/// <summary>Seconds the sound lasts; 0 loops until stopped.</summary>
	public float length;
	float playedTime;

	public AudioObject() { pitch = 1; }

	void Update()
	{
		if (paused || length <= 0) return;
		playedTime += Time.deltaTime;
		if (playedTime >= length) Stop();
	}

	public void Stop() { Stop(0); }
	/// <summary>
	/// fadeOutLength is ignored and the object goes at once, where the plugin fades the sound out
	/// over that time.
	/// </summary>
	public void Stop(float fadeOutLength)
	{
		if (!AudioController.playing.Remove(this)) return;
		Debug.Log("Audio: stop " + audioID);
		Destroy(gameObject);
	}
	public void DestroyAudioObject() { Stop(); }
	public bool DoesBelongToCategory(string categoryName) { return category == categoryName; }
}

public class AudioController : MonoBehaviour
{
	/// <summary>Sounds whose ID does not say Loop last this long; music and loops play until stopped.</summary>
	public static float defaultLength = 1;
	internal static List<AudioObject> playing = new List<AudioObject>();
	static Dictionary<string, float> volumes = new Dictionary<string, float>();
	static AudioObject music;

	public static float GetCategoryVolume(string name) { float v; return volumes.TryGetValue(name, out v) ? v : 1; }
	public static void SetCategoryVolume(string name, float volume) { volumes[name] = volume; }

	static AudioObject Start(string audioID, string category, float volume, float length)
	{
		playing.RemoveAll(o => o == null);
		GameObject go = new GameObject("AudioObject " + audioID);
		DontDestroyOnLoad(go);
		AudioObject a = go.AddComponent<AudioObject>();
		a.audioID = audioID; a.category = category; a.volume = volume; a.length = length;
		playing.Add(a);
		Debug.Log("Audio: play " + audioID + " (" + category + ")");
		return a;
	}

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		// The category is always SFX and startTime is ignored; delay only lengthens how long the
		// object lasts, where the real plugin delays the sound's start and takes the category from
		// the audio item.
		return Start(audioID, "SFX", volume, audioID.Contains("Loop") ? 0 : defaultLength + delay);
	}

	public static bool Stop(string audioID)
	{
		bool any = false;
		foreach (AudioObject a in playing.ToArray())
			if (a != null && a.audioID == audioID) { a.Stop(); any = true; }
		return any;
	}

	public static void StopAll(float fadeOut)
	{
		foreach (AudioObject a in playing.ToArray()) if (a != null) a.Stop(fadeOut);
		music = null;
	}

	public static AudioObject PlayMusic(string audioID)
	{
		StopMusic(0);
		return music = Start(audioID, "Music", 1, 0);
	}
	public static bool StopMusic(float fadeOut)
	{
		if (music == null) return false;
		music.Stop(fadeOut);
		music = null;
		return true;
	}
	public static AudioObject currentMusic { get { return music; } }
	public static bool PauseMusic(float fadeOut) { if (music == null) return false; music.paused = true; return true; }
	public static bool UnpauseMusic(float fadeIn) { if (music == null) return false; music.paused = false; return true; }
	public static bool IsMusicPaused() { return music != null && music.paused; }

	public static AudioObject[] GetPlayingAudioObjects(bool includePausedAudio)
	{
		return playing.FindAll(a => a != null && (includePausedAudio || !a.paused)).ToArray();
	}
}
