/*
 * A named list of tween actions that FigTween looks up by name and plays.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FigTweenEvent
{
    public string name;
    public List<FigTweenAction> actions = new List<FigTweenAction>();
    public void Init(GameObject inGameObject)
    {
    }
}
