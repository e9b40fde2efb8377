/*
 * Wraps AudioController for the "Music", "SFX" and "SFX - 3D" categories. Awake sets the static
 * instance and finds the Music and SFX children that played sounds are parented under. The stored
 * volumes let ResumeMusic undo PauseAllSounds, which zeroes every category.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioObject audioObject;
    private Transform Music;
    private Transform sfx;

    private GameObject currentMusicObj;

    public float currentMusicVol;
    public float currentSFXVol;
	
	private static SoundManager _instance;
	
	public static SoundManager instance;

	void OnDisable()
	{
		_instance = null;
	}
	
	/// <summary>
	/// Every method works through instance, so calls on any SoundManager reach the one that last
	/// ran Awake.
	/// </summary>
	void Awake ()
	{
		instance = this;
		// The children are looked up once; music and unparented effects are placed under them.
		instance.Music = transform.FindChild("Music");
		instance.sfx = transform.FindChild("SFX");
	}
	
	//Sets current music volume.
	public float SetMusicVol(float inVol) 
	{
		// The requested value is stored and returned unfloored, while the category gets at least
		// 0.01. SetMusicVol(0) returns 0 but sets the Music category to 0.01.
		instance.currentMusicVol = inVol;
		SetMusicVol(instance.currentMusicVol, "Music");
		
		return instance.currentMusicVol;
	}

	public void SetMusicVol(float inVol, string inCategory) 
	{
        if (inVol < 0.01f)
        {
            inVol = 0.01f;
        }
		AudioController.SetCategoryVolume(inCategory, inVol);
	}

    //Sets current SFX volume, changes all current SFX and new SFX volume to new level.
    public float SetSFXVol(float inVol) 
    {
        // Both SFX categories get the same volume, with no floor.
        instance.currentSFXVol = inVol;
		SetSFXVol(instance.currentSFXVol, "SFX");
		SetSFXVol(instance.currentSFXVol, "SFX - 3D");
		
		return instance.currentSFXVol;
    }

	public void SetSFXVol(float inVol, string inCategory) 
	{
		AudioController.SetCategoryVolume(inCategory, inVol);
	}

	public void SetSFXPitch(float inPitch)
	{
        SetSFXPitch(inPitch, "SFX");
		SetSFXPitch(inPitch, "SFX - 3D");
	}

    public void SetSFXPitch(float inPitch, string inCategory)
    {
        // Only sounds already playing change; sounds started afterwards are not touched by this
        // call.
        AudioObject[] playingObjects = AudioController.GetPlayingAudioObjects(false);
        foreach (AudioObject audioObject in playingObjects)
        {
            if (audioObject.DoesBelongToCategory(inCategory))
            {
                audioObject.pitch = inPitch;
            }
        }
    }

    
    public bool isMusicPlaying()
    {
        return !AudioController.IsMusicPaused();
    }

	public void StopMusic()
	{
		instance.StopMusic(0);
	}

    //Stops the current music playing with a fade out time.
    public void StopMusic(float fadeOut)
    {
        AudioController.StopMusic(fadeOut);
    }

    //Pauses the music - No Fade
    public void PauseMusic()
    {
        AudioController.PauseMusic(0);
    }

	public void StopAll(float fade)
	{
		AudioController.StopAll(fade);
	}

    public void PauseAllSounds()
    {
        // Zeroes category volumes rather than pausing playback, and leaves the stored volumes
        // untouched so ResumeMusic can restore them.
        AudioController.SetCategoryVolume("Music", 0f); 
        AudioController.SetCategoryVolume("SFX", 0f);
		AudioController.SetCategoryVolume("SFX - 3D", 0f);
    }
    
    public void ResumeMusic()
    {
		// Restores the stored volumes first, undoing PauseAllSounds, then unpauses music with no
		// fade.
		instance.SetMusicVol(instance.currentMusicVol);
		instance.SetSFXVol(instance.currentSFXVol);
		AudioController.UnpauseMusic(0f);
    }




    public void PlayMusic(string inMusic)
    {
        // The result is kept in audioObject; when it is null, nothing is parented.
        instance.audioObject = AudioController.PlayMusic(inMusic);
		if (instance.audioObject != null)
		{
        	instance.audioObject.transform.parent = instance.Music;
		}
    }

    public void StopSFX(string soundName)
    {
		AudioController.Stop(soundName);
    }

    public AudioObject PlaySFX(string soundName)
    {
		return instance.PlaySFX(soundName, 1, null);
    }

	public AudioObject PlaySFX(string soundName, float inVolume)
	{
		return instance.PlaySFX(soundName, inVolume, null);
	}
	
	/// <summary>
	/// Uses volume 1 and no parent, so the sound plays at inPosition under the SFX child.
	/// </summary>
	public AudioObject PlaySFX(string soundName, Vector3 inPosition)
	{
		return instance.PlaySFX(soundName, 1, null, inPosition);
	}

	public AudioObject PlaySFX(string soundName, float inVolume, float delay)
	{
		return instance.PlaySFX(soundName, inVolume, null, Vector3.zero, delay);
	}
	
	public AudioObject PlaySFX(string soundName, float inVolume, Transform parentObject)
	{
		return instance.PlaySFX(soundName, inVolume, parentObject, Vector3.zero, 0);
	}
    
    public AudioObject PlaySFX(string soundName, float inVolume, Transform parentObject, Vector3 inPosition)
    {
		return instance.PlaySFX(soundName, inVolume, parentObject, inPosition, 0);
    }
    
	public AudioObject PlaySFX(string soundName, float inVolume, Transform parentObject, Vector3 inPosition, float delay)
    {
		AudioObject sound = AudioController.Play(soundName, inVolume, delay, 0);
        // A null from AudioController is passed back to the caller unchanged.
        if (sound == null)
        {
            return null;
        }
		// With a parent, the sound sits at the parent's origin and inPosition is ignored.
		// Otherwise it goes under the SFX child at world position inPosition, which the shorter
		// overloads set to Vector3.zero.
		if (parentObject != null)
		{
			sound.transform.parent = parentObject;
			sound.transform.localPosition = Vector3.zero;
		}
		else
		{
	        sound.transform.parent = instance.sfx;
	        sound.transform.position = inPosition;
		}
        return sound;
    }
}
