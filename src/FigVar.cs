/*
 * Holds one named, serializable value whose varType says which of the typed fields is meant. The
 * typed constructors set both the type and the value, while the Set overloads change only the
 * value. The getters read their field whatever varType says. Float and Int can instead draw a
 * random value when isRange is set.
 */
using UnityEngine;

[System.Serializable]
public class FigVar
{
    public bool isRange = false;
    public bool disabled = false;
    public string name = string.Empty;
    public FigVarType varType;
    public string stringValue = string.Empty;
    public float floatValue = 0;
    public float floatMinValue = 0;
    public float floatMaxValue = 0;
    public int intValue = 0;
    public int intMinValue = 0;
    public int intMaxValue = 0;
    public bool boolValue = false;
    public GameObject prefabValue;
    
    public FigVar()
    {
    }
    
    public FigVar(float inFloat)
    {
        varType = FigVarType.Float;
        Set(inFloat);
    }
    
    public FigVar(int inInt)
    {
        varType = FigVarType.Int;
        Set(inInt);
    }
    
    public FigVar(string inString)
    {
        varType = FigVarType.String;
        Set(inString);
    }
    
    public FigVar(bool inBool)
    {
        varType = FigVarType.Bool;
        Set(inBool);
    }
    
    public FigVar(GameObject inPrefab)
    {
        varType = FigVarType.Prefab;
        Set(inPrefab);
    }
    
    public FigVar Clone()
    {
        // The copy takes the type and the four scalar values only; name, the range settings,
        // disabled and prefabValue keep their defaults.
        FigVar newVar = new FigVar();
        
        newVar.varType = varType;
        newVar.floatValue = floatValue;
        newVar.boolValue = boolValue;
        newVar.intValue = intValue;
        newVar.stringValue = stringValue;
        
        return newVar;
    }
    
    public string ValueAsString()
    {
        switch(varType)
        {
        case FigVarType.Float:
            return "" + floatValue;
        case FigVarType.Int:
            return "" + intValue;
        case FigVarType.String:
            return stringValue;
        case FigVarType.Bool:
            return "" + boolValue;
        }
        
        // Reached for Prefab, which has no text form here.
        return "Error";
    }
    
    public float Float()
    {
        if(isRange == true)
        {
            // Unity's float Random.Range includes both ends.
            return Random.Range(floatMinValue, floatMaxValue);
        }
        
        return floatValue;
    }
    
    public int Int()
    {
        if(isRange == true)
        {
            // Unity's int Random.Range excludes the maximum, so min 1 and max 3 returns 1 or 2,
            // and equal bounds return that value.
            return Random.Range(intMinValue, intMaxValue);
        }
        
        return intValue;
    }
    
    public string String()
    {
        return stringValue;
    }
    
    public bool Bool()
    {
        return boolValue;
    }
    
    public GameObject Prefab()
    {
        return prefabValue;
    }
    
    public void Set(float inFloat)
    {
        floatValue = inFloat;
    }
    
    public void Set(int inInt)
    {
        intValue = inInt;
    }
    
    public void Set(string inString)
    {
        stringValue = inString;
    }
    
    public void Set(bool inBool)
    {
        boolValue = inBool;
    }
    
    public void Set(GameObject inPrefab)
    {
        prefabValue = inPrefab;
    }
}
