/*
 * Records watched buttons and the sign of the two movement axes to a file named RecordedInput once
 * per FixedUpdate, or replays that file, and offers static GetButtonDown, GetButton and GetAxis
 * that return replayed values during playback and Unity's Input otherwise. Each step writes one
 * line per watched key, a two-letter code (KD pressed this step, KH held, KO neither) followed by
 * the key name, then one line each for horizontal and vertical as +, - or 0. Playback reads the
 * same number of lines per step, so WatchedKeys needs as many entries as when recording.
 */
using System;
using UnityEngine;
using System.IO;

[Serializable]
public class FigLoggableKey {
    public string UnityHotkey; // i.e. Fire1
    public bool isDown;
    /// <summary>
    /// Set only by playback: isDown for the step a KD line was read, isHeld for KD or KH.
    /// </summary>
    public bool isHeld;
}

public class FigKeyLogger : MonoBehaviour {
	StreamWriter myFile;
	StreamReader myReader;
	
	public FigLoggableKey[] WatchedKeys;
    public Vector2 inputMovement;

	public FigLogMode logMode;

	private static FigKeyLogger _instance;
	/// <summary>
	/// Looks up a GameObject named KeyLogger; without one it returns null and the static getters
	/// fall back to Input.
	/// </summary>
	public static FigKeyLogger instance
	{
        get {
            if(_instance == null) {
                GameObject loggerObj = GameObject.Find("KeyLogger");
                if(loggerObj == null) { return null; }
                _instance = loggerObj.GetComponent<FigKeyLogger>();
            }
            return _instance;
        }
	}
	
	private void Start()
	{
		if(logMode == FigLogMode.RECORD)
		{
			Debug.Log("Logging Input!");
			CreateRecordFile();
		}
		else if(logMode == FigLogMode.PLAYBACK)
		{
			LoadRecordFile();
		}
	}
	
	private void CreateRecordFile()
	{
			// A relative path, so the file goes to the process's working directory; this
			// StreamWriter constructor overwrites any existing file.
			myFile = new StreamWriter("RecordedInput");
	}
	
	private void LoadRecordFile()
	{
			myReader = new StreamReader("RecordedInput");	
	}
	
	public static bool GetButtonDown(string inButton)
	{
		FigKeyLogger keyLog = instance;
		if(keyLog != null && keyLog.logMode == FigLogMode.PLAYBACK)
		{
			FigLoggableKey key = null;
			foreach(FigLoggableKey temp in keyLog.WatchedKeys)
			{
				if(temp.UnityHotkey == inButton)
				{
					key = temp;
					break;
				}
			}
			// During playback a name not in WatchedKeys returns false, even if pressed live.
			if(key != null && key.isDown == true)
			{
				return true;
			}
			return false;
		}
		else
		{
			return Input.GetButtonDown(inButton);
		}
	}
	
	public static bool GetButton(string inButton)
	{
        bool result = Input.GetButton(inButton);
        FigKeyLogger keyLog = instance;
        if (keyLog != null && keyLog.logMode == FigLogMode.PLAYBACK)
		{
			FigLoggableKey key = null;
			foreach(FigLoggableKey temp in keyLog.WatchedKeys)
			{
				if(temp.UnityHotkey == inButton)
				{
					key = temp;
					break;
				}
			}
			if(key != null && key.isHeld == true)
			{
				return true;
			}
			return false;
		}
		else
		{
            return result;
		}
	}
	
	/// <summary>
	/// Playback gives only -1, 0 or 1 because recording keeps only the axis sign; a recorded 0.3
	/// replays as 1.0.
	/// </summary>
	public static float GetAxis(string inAxis)
	{
        FigKeyLogger keyLog = instance;
        if (keyLog != null && keyLog.logMode == FigLogMode.PLAYBACK)
		{
			switch(inAxis)
			{
				case "Horizontal":
	                    return keyLog.inputMovement.x;
				case "Vertical":
					return keyLog.inputMovement.y;
			}
			return 0.0f;
		}
		else
		{
            return Input.GetAxis(inAxis);
		}
	}

	private void FixedUpdate()
	{
		// Checked in FixedUpdate, so a press that falls between fixed steps can be missed.
		// Stopping also ends playback, as does the end of the file.
		if(Input.GetButtonDown("StopLogging"))
		{
			Debug.Log("Quit logging");
			// Setting NONE here means the rest of this step neither records nor replays.
			logMode = FigLogMode.NONE;
			if(myFile != null)
			{
				myFile.Close();
				myFile.Dispose();
			}
			if(myReader != null)
			{
				myReader.Close();
			}
		}
		if(logMode == FigLogMode.PLAYBACK)
		{
			if(myReader.Peek() >= 0)
			{
				string str;
				// Keys are matched by name, not position; an unknown name uses up its line without
				// changing any key, and any code but KD or KH leaves the key up. Lines KDFire1,
				// KOJump, +, 0 give Fire1 down and held, Jump neither, and inputMovement (1, 0).
				for(int i = 0; i < WatchedKeys.Length; i++)
				{
					str = myReader.ReadLine();
					string code = str.Substring(0,2);
					string key = str.Substring(2, str.Length-2);
					Debug.Log(code + ":" + key);
                    FigLoggableKey listedKey = null;
                    foreach(FigLoggableKey thisKey in WatchedKeys)
                    {
                        if(thisKey.UnityHotkey == key)
                        {
                            listedKey = thisKey;
                            break;
                        }
                    }
                    if(listedKey != null)
                    {
                        listedKey.isDown = false;
                        listedKey.isHeld = false;
                        switch(code)
                        {
                            case "KD":
                                // Held on its first step too, as live input reads it.
                                listedKey.isDown = true;
                                listedKey.isHeld = true;
                                break;
                            case "KH":
                                listedKey.isHeld = true;
                                break;
                        }
                    }
				}
	            // An unrecognised line leaves the previous axis value in place.
	            str = myReader.ReadLine();
	            switch(str)
	            {
					case "+":
						inputMovement.x = 1.0f;
						break;
					case "-":
						inputMovement.x = -1.0f;
						break;
					case "0":
						inputMovement.x = 0.0f;
						break;
				}
 				str = myReader.ReadLine();
	            switch(str)
	            {
					case "+":
						inputMovement.y = 1.0f;
						break;
					case "-":
						inputMovement.y = -1.0f;
						break;
					case "0":
						inputMovement.y = 0.0f;
						break;
				}
			}
			else
			{
				// The end of the file hands the input back to the player.
				logMode = FigLogMode.NONE;
				myReader.Close();
			}
		}
		else if(logMode == FigLogMode.RECORD)
		{
            foreach (FigLoggableKey thisKey in WatchedKeys)
            {
                // GetButtonDown is checked first so a fresh press writes KD rather than KH.
                if (Input.GetButtonDown(thisKey.UnityHotkey))
                {
                    myFile.WriteLine("KD" + thisKey.UnityHotkey);
                }
                else if (Input.GetButton(thisKey.UnityHotkey))
                {
                    myFile.WriteLine("KH" + thisKey.UnityHotkey);
                }
                else
                {
                    myFile.WriteLine("KO" + thisKey.UnityHotkey);
                }
            }
				
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");
				
				if(horizontal > 0.0f)
				{
	                myFile.WriteLine("+");
				}
				else if(horizontal < 0.0f)
				{
	                myFile.WriteLine("-");
				}
				else
				{
	                myFile.WriteLine("0");
				}
				
				if(vertical > 0.0f)
				{
	                myFile.WriteLine("+");
				}
				else if(vertical < 0.0f)
				{
	                myFile.WriteLine("-");
				}
				else
				{
	                myFile.WriteLine("0");
				}
			}
		}

		private void Update()
		{
		}
	
	// A recording that ends without StopLogging, when the game quits, still writes its frames.
	private void OnDestroy()
	{
		if(myFile != null)
		{
			myFile.Close();
		}
		if(myReader != null)
		{
			myReader.Close();
		}
	}
	
}
