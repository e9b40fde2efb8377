/*
 * Table of named effects, each giving a prefab, the pool to spawn it from, optional random
 * rotation and offset, and an optional sound. Play looks an entry up by name and returns null
 * without spawning when there is no main camera, the point is off screen or the name is unknown.
 * Otherwise it spawns inCount copies, plays the sound once and returns the last copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DORDANOR_FXManagerEntry
{
    public string name;
    public Transform prefab;
    public bool randomizeRotation;
    public Vector3 randomOffset;
    public string poolName;
    public string soundName;
}

public class DORDANOR_FXManager : MonoSingleton<DORDANOR_FXManager>
{
    public List<DORDANOR_FXManagerEntry> fxEntries = new List<DORDANOR_FXManagerEntry>();
    
    /// <summary>
    /// Linear search in list order, so the first entry wins when names repeat; a missing name logs
    /// an error and returns null.
    /// </summary>
    public DORDANOR_FXManagerEntry GetFXEntry(string inName)
    {
        foreach (DORDANOR_FXManagerEntry _entry in fxEntries)
        {
            if (_entry.name == inName)
            {
                return _entry;
            }
        }
        
        Debug.LogError("Unable to find FX Entry " + inName);
        return null;
    }
    
    public Transform Play(string inName, Vector3 inPos, Transform inParent = null, int inCount = 1)
    {
        Vector3 _posEval;
        // A parent's position is used for the on-screen check and the sound, but copies still
        // spawn at inPos.
        if (inParent != null)
        {
            _posEval = inParent.transform.position;
        }
        else
        {
            _posEval = inPos;
        }
        
        if (Camera.main == null)
        {
            return null;
        }

        Vector2 _screenPos = Camera.main.WorldToViewportPoint(_posEval);
        // Allows a 10% margin past each viewport edge: x = 1.05 still plays, while x = 1.2 is
        // skipped.
        if (_screenPos.x < -0.1f || _screenPos.x > 1.1f || _screenPos.y < -0.1f || _screenPos.y > 1.1f)
        {
            return null;
        }

        DORDANOR_FXManagerEntry _fx = GetFXEntry(inName);
        if (_fx == null)
        {
            return null;
        }

        Transform _newTransform = null;
        
        for (int i = 0; i < inCount; i++)
        {
            Quaternion _rot = Quaternion.identity;
            if (_fx.randomizeRotation)
            {
                // Random spin about the z axis only.
                _rot = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
            }
            
            Vector3 _randomOffset = Vector3.zero;
            if (_fx.randomOffset != Vector3.zero)
            {
                // A unit-sphere point is scaled per axis: randomOffset (2, 0, 0) gives an x shift
                // between -2 and 2 and none on y or z.
                _randomOffset = Random.insideUnitSphere;
                _randomOffset.x *= _fx.randomOffset.x;
                _randomOffset.y *= _fx.randomOffset.y;
                _randomOffset.z *= _fx.randomOffset.z;
            }
            
            // The pool named by the entry must exist in PoolManager.Pools.
            _newTransform = PoolManager.Pools[_fx.poolName].Spawn(_fx.prefab, inPos + _randomOffset, _rot);

            if (inParent != null)
            {
                _newTransform.parent = inParent;
            }
        }

        // The sound plays once per call whatever inCount is, at the evaluated position.
        if (_fx.soundName != string.Empty)
        {
            SoundManager.instance.PlaySFX(_fx.soundName, _posEval);
        }
        
        // Returns the last of the inCount copies; with inCount 0 it returns null, though the sound
        // still plays.
        return _newTransform;
    }
}
