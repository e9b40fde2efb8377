/*
 * Stores keyed values of six kinds (bool, string, float, int, long and color), each single or as
 * an array, in a line-based text file named saveFileName under Application.persistentDataPath.
 * Save rebuilds saveDict from scratch. It adds the Version key, runs the virtual SaveData, and
 * lets every found FigSaveObject whose figSaveFileID matches saveFileID add its entries through
 * the Save* methods, then writes all entries at once. Load parses the whole file into loadDict,
 * then hands itself to the same matching objects and to LoadData, which read values back through
 * the Load* methods with defaults. Save* calls work only while Save runs, and Load* calls only
 * after Load has built loadDict.
 */
using UnityEngine;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// Subclasses override SaveData and LoadData to take part in each save and load alongside the
/// matching FigSaveObject components.
/// </summary>
[System.Serializable]
public class FigSave : MonoBehaviour {

    /// <summary>
    /// Entries to write, keyed by name. It is replaced at the start of each Save, so entries added
    /// outside a Save call are dropped by the next one, and it is null before the first Save.
    /// </summary>
    private Dictionary <string, FigSaveEntry> saveDict;
    /// <summary>
    /// Entries read by the last Load, keyed by name. It is null until Load runs, so a Load* call
    /// made before then throws on ContainsKey.
    /// </summary>
    private Dictionary <string, FigSaveEntry> loadDict;

	/// <summary>
	/// Written as the "Version" entry by every Save.
	/// </summary>
	public float fileVersion = 1.0f;
	/// <summary>
	/// Version from the last file read, 1 when that file has no Version key. It is left unchanged
	/// when the file is missing.
	/// </summary>
	private float loadVersion;

    /// <summary>
    /// Created by each Save over a MemoryStream and used by WriteLine, so it is only usable during
    /// Save.
    /// </summary>
    private StreamWriter streamWriter;
    /// <summary>
    /// Created by each Load over the file's bytes and used by ReadLine, so it is only usable during
    /// Load.
    /// </summary>
    private StreamReader streamReader;
	
	/// <summary>
	/// Compared with FigSaveObject.figSaveFileID to pick the objects that write into and read from
	/// this file.
	/// </summary>
	public string saveFileID;
    public string saveFileName;
	public bool isEncrypted = false; //Should we encrypt the save or not
	
    /// <summary>
    /// Unity calls this with true when the application pauses, so each pause writes a fresh save;
    /// resuming does nothing here.
    /// </summary>
    public void OnApplicationPause(bool inPause) 
    {
    	if (inPause)
    	{
    		Save();	
    	}
    }
	
	/// <summary>
	/// Removes only the file: loadDict and values already handed to objects stay as they were, and
	/// the next Load takes the missing-file path.
	/// </summary>
	public void Delete()
	{
		string filePath = Application.persistentDataPath + "/" + saveFileName;
		if (File.Exists(filePath))
        {	
			FigGame.Log("FigSave: Deleting " + filePath);
            File.Delete(filePath);
        }
	}
	
    public bool Load() 
    {
        // Replaced before anything else, so entries from an earlier Load never survive, even when
        // the file turns out to be missing.
        loadDict = new Dictionary <string, FigSaveEntry>();
		
        string filePath = Application.persistentDataPath + "/" + saveFileName;

		FigGame.Log("FigSave: Loading " + filePath);

        // With no file, loadDict stays empty, so every Load* call made by the objects and by
        // LoadData returns its default. Save then writes those values out as the first file, and
        // false tells the caller nothing was read.
        if (!File.Exists(filePath))
        {
            FigGame.Log("-- File not found: " + filePath + ", Loading defaults and Saving initial file");
            FigSaveObject[] saveObjects = FindObjectsOfType(typeof(FigSaveObject)) as FigSaveObject[];
            foreach (FigSaveObject saveObject in saveObjects)
            {
                if (saveObject.figSaveFileID == saveFileID)
                {
                    saveObject.Load(this);
                }
            }
		
	        // LoadData runs before Save, so a subclass sets its fields from defaults that its
	        // SaveData then writes into the new file.
	        LoadData();
            Save();
            return false;
        }

        // File layout: a plain "TRUE"/"FALSE" header, then for each entry the key, an optional
        // "ARRAY" line with a count, a type tag and the values, one per line. A color takes four
        // lines: r, g, b, a.
        // Read from memory, so a value that fails to parse leaves no file open.
        streamReader = new StreamReader(new MemoryStream(File.ReadAllBytes(filePath)));

        // The header is read without decryption, because whether to decrypt is only known once it
        // has been read.
        string line = streamReader.ReadLine();
        
        // The configured flag is kept so the file's own header drives decryption for this read,
        // and the setting is restored at the end. A file read as encrypted is written back in
        // whatever mode isEncrypted was set to.
        bool initIsEncrypted = isEncrypted;

        // Any header other than exactly "TRUE", including an empty file, means plain text.
        if (line == "TRUE")
        {
            isEncrypted = true;
        }
        else
        {
            isEncrypted = false;
        }

        // From here on, lines pass through ReadLine, which decrypts them when the header was
        // "TRUE".
        line = ReadLine();
        
        int lineCount = 0;
        
        // Each pass consumes one whole entry, the name line and then its type lines and values, so
        // line holds a name line each time it is tested.
        while (line != null)
        {
            // Blank lines between entries are skipped, but a blank line in a value position is
            // taken as that value.
            if (line != string.Empty)
            {
                FigSaveEntry entry = new FigSaveEntry();

                entry.name = line;

                // The line after a name is either ARRAY or the type tag.
                line = ReadLine();
               
                // A tag that matches no case leaves the entry with only its name, and the line
                // after the tag is then read as the next name.
                switch (line)
                {
                    // For an array saved with SaveIntArray("scores", new[] {3, 7}), the lines read
                    // are "scores", "ARRAY", "2", "INT", "3" and "7", giving intValues {3, 7}.
                    case "ARRAY":
                        line = ReadLine();
                        // The count line must parse as an int; otherwise int.Parse throws and the
                        // load ends before any object is given data.
                        int arrSize = int.Parse(line);

                        line = ReadLine();
                        switch (line)
                        {
                            case "BOOL":
                                entry.entryType = FigSaveEntryType.BOOL;
                                entry.isArray = true;
                                entry.boolValues = new bool[arrSize];

                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    // Only the exact text "TRUE" gives true; any other line reads
                                    // as false.
                                    if (line == "TRUE")
                                    {
                                        entry.boolValues[i] = true;
                                    }
                                    else
                                    {
                                        entry.boolValues[i] = false;
                                    }
                                }
                                break;
                            case "STRING":
                                entry.entryType = FigSaveEntryType.STRING;
                                entry.isArray = true;
                                entry.stringValues = new string[arrSize];

                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    // Each string takes exactly one line, so a value must hold no
                                    // line breaks to read back as written.
                                    entry.stringValues[i] = line;
                                }
                                break;
                            case "FLOAT":
                                entry.entryType = FigSaveEntryType.FLOAT;
                                entry.isArray = true;
                                entry.floatValues = new float[arrSize];

                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    // Numbers are parsed with the invariant culture, the same
                                    // culture Save writes them with.
                                    entry.floatValues[i] = float.Parse(line, CultureInfo.InvariantCulture);
                                }
                                break;
                            case "INT":
                                entry.entryType = FigSaveEntryType.INT;
                                entry.isArray = true;
                                entry.intValues = new int[arrSize];

                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    entry.intValues[i] = int.Parse(line);
                                }
                                break;
                            case "LONG":
                                entry.entryType = FigSaveEntryType.LONG;
                                entry.isArray = true;
                                entry.longValues = new long[arrSize];

                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    entry.longValues[i] = long.Parse(line);
                                }
                                break;
                            case "COLOR":
                                entry.entryType = FigSaveEntryType.COLOR;
                                entry.isArray = true;
                                entry.colorValues = new Color[arrSize];

                                // Each color element takes four lines in r, g, b, a order, the
                                // order Save writes them in.
                                for (int i = 0; i < arrSize; i++)
                                {
                                    line = ReadLine();

                                    float r = float.Parse(line, CultureInfo.InvariantCulture);

                                    line = ReadLine();

                                    float g = float.Parse(line, CultureInfo.InvariantCulture);

                                    line = ReadLine();

                                    float b = float.Parse(line, CultureInfo.InvariantCulture);

                                    line = ReadLine();

                                    float a = float.Parse(line, CultureInfo.InvariantCulture);

                                    entry.colorValues[i] = new Color(r, g, b, a);
                                }
                                break;
                        }
                        break;
                    // Without an ARRAY line, the type tag follows the name directly and a single
                    // value line comes next.
                    case "BOOL":
                        entry.entryType = FigSaveEntryType.BOOL;

                        line = ReadLine();

                        if (line == "TRUE")
                        {
                            entry.boolValue = true;
                        }
                        else
                        {
                            entry.boolValue = false;
                        }
                        break;
                    case "STRING":
                        entry.entryType = FigSaveEntryType.STRING;

                        line = ReadLine();

                        entry.stringValue = line;

                        break;
                    case "FLOAT":
                        entry.entryType = FigSaveEntryType.FLOAT;

                        line = ReadLine();

                        entry.floatValue = float.Parse(line, CultureInfo.InvariantCulture);
                        break;
                    case "INT":
                        entry.entryType = FigSaveEntryType.INT;

                        line = ReadLine();

                        entry.intValue = int.Parse(line);
                        break;
                    case "LONG":
                        entry.entryType = FigSaveEntryType.LONG;

                        line = ReadLine();

                        entry.longValue = long.Parse(line);
                        break;
                    // A single color also spans four lines, r, g, b and a.
                    case "COLOR":
                        entry.entryType = FigSaveEntryType.COLOR;

                        line = ReadLine();

                        float r2 = float.Parse(line, CultureInfo.InvariantCulture);

                        line = ReadLine();

                        float g2 = float.Parse(line, CultureInfo.InvariantCulture);

                        line = ReadLine();

                        float b2 = float.Parse(line, CultureInfo.InvariantCulture);

                        line = ReadLine();

                        float a2 = float.Parse(line, CultureInfo.InvariantCulture);

                        entry.colorValue = new Color(r2, g2, b2, a2);
                        break;
                }
               
                FigGame.Log("Loaded Entry: " + entry.name);

                // Dictionary.Add throws on a name seen twice, so each key may appear only once in
                // the file.
                loadDict.Add(entry.name, entry);
            }
            line = ReadLine();
            lineCount++;
        }
		
	    // Every line has been parsed by now, so the objects below work from loadDict alone.
	    streamReader.Close();
		
		loadVersion = LoadFloat("Version", 1); //Make sure that the Default is 1, so we don't always get the first version's data.
		
        // Values are handed out only after the whole file has parsed, so an object never sees a
        // partly filled loadDict. FindObjectsOfType returns only active objects, so inactive ones
        // are not loaded.
        FigSaveObject[] loadedObjects = FindObjectsOfType(typeof(FigSaveObject)) as FigSaveObject[];
        foreach (FigSaveObject loadedObject in loadedObjects)
        {
            if (loadedObject.figSaveFileID == saveFileID)
            {
                loadedObject.Load(this);
            }
        }
		
	    // LoadData runs last, after every matching object has loaded.
	    LoadData();
		
		// Restores the configured flag, so the next Save uses the component's own setting rather
		// than the file's header.
		isEncrypted = initIsEncrypted;
		
        return true;
    }
    
    /// <summary>
    /// Only the key is matched, not the stored type: reading a key saved as another type returns
    /// whatever boolValue that entry holds. The same holds for every Load* method below.
    /// </summary>
    public bool LoadBool(string inKey, bool inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].boolValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    /// <summary>
    /// When the key is missing, the default is returned as passed, which is null if it was omitted.
    /// </summary>
    public bool[] LoadBoolArray(string inKey, bool[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].boolValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    /// <summary>
    /// Throws ArgumentException if inKey was already added during this Save. All types and all
    /// objects writing to this file share one key space, so the same name can't be saved twice as
    /// different types.
    /// </summary>
    public void SaveBool(string inKey, bool inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.BOOL;
        entry.boolValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveBoolArray(string inKey, bool[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.BOOL;
        // Save reads this array's Length while writing, which happens only after every entry has
        // been collected. A null array therefore throws there, and no file is written.
        entry.boolValues = inValues;

        saveDict.Add(inKey, entry);
    }

    public string LoadString(string inKey, string inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].stringValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public string[] LoadStringArray(string inKey, string[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].stringValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public void SaveString(string inKey, string inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.STRING;
        entry.stringValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveStringArray(string inKey, string[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.STRING;
        entry.stringValues = inValues;

        saveDict.Add(inKey, entry);
    }

    public float LoadFloat(string inKey, float inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].floatValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public float[] LoadFloatArray(string inKey, float[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].floatValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public void SaveFloat(string inKey, float inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.FLOAT;
        entry.floatValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveFloatArray(string inKey, float[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.FLOAT;
        entry.floatValues = inValues;

        saveDict.Add(inKey, entry);
    }

    public int LoadInt(string inKey, int inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].intValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public int[] LoadIntArray(string inKey, int[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].intValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public void SaveInt(string inKey, int inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.INT;
        entry.intValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveIntArray(string inKey, int[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.INT;
        entry.intValues = inValues;

        saveDict.Add(inKey, entry);
    }

    public long LoadLong(string inKey, long inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].longValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public long[] LoadLongArray(string inKey, long[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].longValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public void SaveLong(string inKey, long inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.LONG;
        entry.longValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveLongArray(string inKey, long[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.LONG;
        entry.longValues = inValues;

        saveDict.Add(inKey, entry);
    }
    
    public Color LoadColor(string inKey, Color inDefault) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].colorValue;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public Color[] LoadColorArray(string inKey, Color[] inDefault = null) 
    {
        if (loadDict.ContainsKey(inKey))
        {
            return loadDict[inKey].colorValues;
        }
        FigGame.Log("Save Key not found: " + inKey + ", using default " + inDefault);
		
		return inDefault;
    }

    public void SaveColor(string inKey, Color inValue)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.entryType = FigSaveEntryType.COLOR;
        entry.colorValue = inValue;

        saveDict.Add(inKey, entry);
    }

    public void SaveColorArray(string inKey, Color[] inValues)
    {
        FigSaveEntry entry = new FigSaveEntry();

        entry.name = inKey;
        entry.isArray = true;
        entry.entryType = FigSaveEntryType.COLOR;
        entry.colorValues = inValues;

        saveDict.Add(inKey, entry);
    }

    /// <summary>
    /// Empty hook that Save calls after adding Version and before the FigSaveObjects write.
    /// Subclasses add their own entries here with the Save* methods.
    /// </summary>
    public virtual void SaveData()
    {

    }

    /// <summary>
    /// Empty hook that Load calls last, both after reading the file and in the missing-file path.
    /// </summary>
    public virtual void LoadData()
    {

    }

    /// <summary>
    /// Every line after the header goes through here, so encryption is applied line by line,
    /// matching ReadLine's line-by-line decryption.
    /// </summary>
    public void WriteLine(string inString)
    {
        if (isEncrypted)
        {
            streamWriter.WriteLine(Encryptor.Encrypt(inString));
        }
        else
        {
            streamWriter.WriteLine(inString);
        }
    }

    /// <summary>
    /// Used for every line after the header. At end of file, StreamReader.ReadLine returns null,
    /// which ends Load's loop when the file is plain text.
    /// </summary>
    public string ReadLine()
    {
        if (isEncrypted)
        {
            return Encryptor.Decrypt(streamReader.ReadLine());
        }
        else
        {
            return streamReader.ReadLine();
        }
    }

    /// <summary>
    /// Collects all entries first, writes them into memory in one pass, and then replaces the file
    /// with a single write.
    /// </summary>
    public void Save()
    {
        string filePath = Application.persistentDataPath + "/" + saveFileName;

        // A fresh dictionary each time, so entries from an earlier Save are never written again,
        // and each key can be added once per Save.
        saveDict = new Dictionary <string, FigSaveEntry>();
		
		// Added first, so SaveData or any object that adds its own "Version" key throws on the
		// duplicate.
		SaveFloat("Version", fileVersion);
		
		// Subclass entries are added before the objects' entries, so an object reusing a key the
		// subclass already took throws.
		SaveData();
		
        // Uses the same selection as Load: active objects whose figSaveFileID equals saveFileID.
        FigSaveObject[] saveObjects = FindObjectsOfType(typeof(FigSaveObject)) as FigSaveObject[];
        foreach (FigSaveObject saveObject in saveObjects)
        {
            if (saveObject.figSaveFileID == saveFileID)
            {
                saveObject.Save(this);
            }
        }

        // Written in memory first: the file is replaced only once every entry is written, so an
        // entry that fails leaves the previous save in place.
        streamWriter = new StreamWriter(new MemoryStream());

        // The header goes straight to streamWriter and never through WriteLine, so it stays plain
        // text even when the rest is encrypted. Load relies on this to read it before it knows the
        // mode.
        if (isEncrypted)
        {
            FigGame.Log("Saving " + saveFileName + " (Encrypted)");
            streamWriter.WriteLine("TRUE");
        }
        else
        {
            FigGame.Log("Saving " + saveFileName + " (Unencrypted)");
            streamWriter.WriteLine("FALSE");
        }

        foreach (KeyValuePair<string, FigSaveEntry> item in saveDict)
        {
            // Each entry starts with its key. Entries are written in the dictionary's enumeration
            // order, which Load does not depend on because it rebuilds by name.
            WriteLine(item.Key);

            FigSaveEntry entry = item.Value;

            int entrySize = 0;

            // For arrays, ARRAY and the element count come before the type tag, so Load can size
            // the array before reading values. A two-element int array writes its key, ARRAY, 2,
            // INT and then the two values.
            if (entry.isArray)
            {
                WriteLine("ARRAY");
                switch (entry.entryType)
                {
                    case FigSaveEntryType.BOOL:
                        entrySize = entry.boolValues.Length;
                        break;
                    case FigSaveEntryType.STRING:
                        entrySize = entry.stringValues.Length;
                        break;
                    case FigSaveEntryType.FLOAT:
                        entrySize = entry.floatValues.Length;
                        break;
                    case FigSaveEntryType.INT:
                        entrySize = entry.intValues.Length;
                        break;
                    case FigSaveEntryType.LONG:
                        entrySize = entry.longValues.Length;
                        break;
                    case FigSaveEntryType.COLOR:
                        entrySize = entry.colorValues.Length;
                        break;
                }
                WriteLine("" + entrySize);
            }

            // The type tag is written for single values and arrays alike. For an array, the loops
            // below write exactly entrySize values, matching the count Load reads.
            switch (entry.entryType)
            {
                case FigSaveEntryType.BOOL:
                    WriteLine("BOOL");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            if (entry.boolValues[i] == true)
                            {
                                WriteLine("TRUE");
                            }
                            else
                            {
                                WriteLine("FALSE");
                            }
                        }
                    }
                    else
                    {
                        // Bools are written as the exact words TRUE and FALSE that Load compares
                        // against.
                        if (entry.boolValue == true)
                        {
                            WriteLine("TRUE");
                        }
                        else
                        {
                            WriteLine("FALSE");
                        }
                    }
                    break;
                case FigSaveEntryType.STRING:
                    WriteLine("STRING");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            WriteLine(entry.stringValues[i]);
                        }
                    }
                    else
                    {
                        // Unencrypted, a null string is written as an empty line and reads back as
                        // an empty string, not null.
                        WriteLine(entry.stringValue);
                    }
                    break;
                case FigSaveEntryType.FLOAT:
                    WriteLine("FLOAT");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            // Written with the invariant culture, as Load parses it, so a change of
                            // the device's locale between the two reads the same number.
                            WriteLine(entry.floatValues[i].ToString(CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        WriteLine(entry.floatValue.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
                case FigSaveEntryType.INT:
                    WriteLine("INT");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            // Ints and longs are written as decimal text, which int.Parse and
                            // long.Parse read back in Load.
                            WriteLine("" + entry.intValues[i]);
                        }
                    }
                    else
                    {
                        WriteLine("" + entry.intValue);
                    }
                    break;
                case FigSaveEntryType.LONG:
                    WriteLine("LONG");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            WriteLine("" + entry.longValues[i]);
                        }
                    }
                    else
                    {
                        WriteLine("" + entry.longValue);
                    }
                    break;
                case FigSaveEntryType.COLOR:
                    WriteLine("COLOR");
                    if (entry.isArray)
                    {
                        for (int i = 0; i < entrySize; i++)
                        {
                            // Components are written r, g, b, a, four lines per color, the order
                            // Load reads them in.
                            WriteLine(entry.colorValues[i].r.ToString(CultureInfo.InvariantCulture));
                            WriteLine(entry.colorValues[i].g.ToString(CultureInfo.InvariantCulture));
                            WriteLine(entry.colorValues[i].b.ToString(CultureInfo.InvariantCulture));
                            WriteLine(entry.colorValues[i].a.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        WriteLine(entry.colorValue.r.ToString(CultureInfo.InvariantCulture));
                        WriteLine(entry.colorValue.g.ToString(CultureInfo.InvariantCulture));
                        WriteLine(entry.colorValue.b.ToString(CultureInfo.InvariantCulture));
                        WriteLine(entry.colorValue.a.ToString(CultureInfo.InvariantCulture));
                    }
                    break;
            }
        }

        // Flush moves the writer's buffered text into the MemoryStream; without it, ToArray would
        // miss the end of the file.
        streamWriter.Flush();
        // File.WriteAllBytes creates or overwrites the file in one call, with every entry already
        // encoded in memory.
        File.WriteAllBytes(filePath, ((MemoryStream)streamWriter.BaseStream).ToArray());
        // Closing the writer also closes the MemoryStream; its bytes were already copied out by
        // ToArray.
        streamWriter.Close();
    }
}
