/*
 * Gives each subclass T one shared instance. On first use the getter finds an existing object with
 * FindObjectOfType, and returns null if none exists. Awake registers the object itself unless the
 * getter already did, and Init runs at either point. OnDisable clears the slot so the next access
 * searches again.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    [HideInInspector] public bool singletonInited = false;
    //Single Instance
    private static T m_Instance;
    
    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                
                if(m_Instance == null)
                {
                    return null;
                }
                
                m_Instance.singletonInited = true;
                m_Instance.Init();
            }
            
            return m_Instance;
        }
    }
    
    private void Awake()
    {
        if(singletonInited == false)
        {
            // singletonInited is kept per object, so with several instances each Awake overwrites
            // the slot and the last one to wake is kept.
            m_Instance = this as T;
            singletonInited = true;
            m_Instance.Init();
        }
    }
    
    private void OnDisable()
    {
        // Invalidate so we get a new copy.
        // The old copy is sometimes still in memory when scenes are loaded.
        singletonInited = false;
        m_Instance = null;
    }
    
    public virtual void Init()
    {
        
    }
    
    void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
