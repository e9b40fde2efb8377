/*
 * Keeps one static instance slot per type T, read through instance. GeneratePath builds an asset
 * path from T's full type name, such as 'Assets/Singleton Settings.asset' for a type named
 * Settings.
 */
using UnityEngine;

public class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    private static T s_Instance;
    
    private static bool inited = false;
    
    public static T instance
    {
        get 
        {
            return GetInstance();
        }
    }
    
    private static T GetInstance()
    {
        return s_Instance;
    }
    
    public void SaveInstanceData()
    {
    }
    
    private static string GeneratePath()
    {
        return "Assets/Singleton " + typeof(T).ToString() + ".asset";
    }
}
