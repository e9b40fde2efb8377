/*
 * Gives lookup by name over a list of FigVar, merged with the lists along the inheritsFrom chain.
 * RepopulateDict, run in Awake, adds the object's own enabled variables and then each ancestor's,
 * so the nearest definition of a name wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigVarList : MonoBehaviour
{
    public FigVarList inheritsFrom = null;
    public List<FigVar> varList = new List<FigVar>();
    
    private Dictionary<string, FigVar> varDict = new Dictionary<string, FigVar>();
    
    void Awake()
    {
        RepopulateDict();
    }
    
    public void RepopulateDict(bool inLocalOnly = false)
    {       
        varDict.Clear();
        
        for(int i = 0; i < varList.Count; i++)
        {
            if(varList[i].disabled == false)
            {
                // Within the own list, the first entry with a given name is kept and later ones
                // are logged and skipped; duplicates from ancestors are skipped silently.
                if(varDict.ContainsKey(varList[i].name) == true)
                {             
                    Debug.LogError("Duplicate variable named " + varList[i].name + " in object " + gameObject.name);
                    continue;
                }
                
                varDict.Add(varList[i].name, varList[i]);
            }
        }
        
        if(inLocalOnly == false)
        {
            AddVarsToDict(inheritsFrom);
        }
    }
    
    /// <summary>
    /// AddVar and RemoveVar change only the list; lookups see the change after RepopulateDict is
    /// called again.
    /// </summary>
    public void AddVar(FigVar inVar)
    {
        varList.Add(inVar);
    }
    
    public void RemoveVar(FigVar inVar)
    {
        varList.Remove(inVar);
    }
    
    private void AddVarsToDict(FigVarList inList)
    {
        if(inList == null) return;
        
        FigVarList list = inList.inheritsFrom;
        
        for(int i = 0; i < inList.varList.Count; i++)
        {
            if(inList.varList[i].disabled == false)
            {
                if(varDict.ContainsKey(inList.varList[i].name) == false)
                {
                    varDict.Add(inList.varList[i].name, inList.varList[i]);
                }
            }
        }
        
        AddVarsToDict(list);
    }
    
    public bool VarExists(string inName)
    {
        if(varDict.ContainsKey(inName))
        {
            return true;
        }
        return false;
    }
    
    public FigVar GetVar(string inName)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown name, so check
        // VarExists first.
        return varDict[inName];
    }
    
}
