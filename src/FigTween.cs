/*
 * Plays named sequences of FigTweenAction on this object's transform and its optional sprite or
 * label. PlayEvent ends any running actions, then starts the event's actions that do not wait and
 * parks the others in a wait queue. Update advances the running ones each frame and, once none are
 * left, starts the next waiting action. A default event, if one is named, plays in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FigTween : MonoBehaviour
{
    public FigSprite sprite;
    public FigSpriteLabel label;

    public List<FigTweenEvent> events = new List<FigTweenEvent>();
    public string defaultEvent = string.Empty;

    private List<FigTweenAction> actionQueue = new List<FigTweenAction>();
    private List<FigTweenAction> actionWaitQueue = new List<FigTweenAction>();
    private List<FigTweenAction> removeActionQueue = new List<FigTweenAction>();
    private FigTweenEvent playingEvent;

    public void PlayEvent(string inName)
    {       
        foreach(FigTweenAction activeAction in actionQueue)
        {
            // Interrupted actions are snapped to their end state by UnInit before the queues are
            // emptied.
            activeAction.UnInit(this.transform, sprite, label);
        }
        
        actionQueue.Clear();
        actionWaitQueue.Clear();
        
        // The first event with a matching name is played; if none matches, both queues are left
        // empty and the error is logged.
        foreach(FigTweenEvent e in events)
        {
            if(e.name == inName)
            {
                playingEvent = e;
                foreach(FigTweenAction newAction in e.actions)
                {
                    if(newAction.waitForPrevious == false)
                    {
                        actionQueue.Add(newAction);
                    }
                    else
                    {
                        actionWaitQueue.Add(newAction);
                    }
                }               
                
                foreach(FigTweenAction action in actionQueue)
                {
                    action.timeStart = -1;      // 'fake out' the action to init it properly
                    action.Init(this.transform, sprite, label);
                }

                return;
            }
        }
        
        Debug.LogError("Unable to find FigTweenEvent with name: " + inName + " on object: " + gameObject.name);
    }
    
    void Start()
    {
        if(defaultEvent != string.Empty)
        {
            PlayEvent(defaultEvent);
        }
    }
    
    void Update()
    {       
        if(playingEvent != null)
        {
            foreach(FigTweenAction action in actionQueue)
            {
                if(action.timeStart != -1)
                {
                    if(action.Process(this.transform, sprite, label))  // returns true when it's done
                    {
                        removeActionQueue.Add(action);
                    }
                }
            }
            
            // Finished actions are collected during the loop and removed afterwards, because a
            // List cannot change while foreach walks it.
            foreach(FigTweenAction action in removeActionQueue)
            {
                actionQueue.Remove(action);
            }               
            removeActionQueue.Clear();
            
            
            if(actionQueue.Count == 0 && actionWaitQueue.Count > 0)
            {
                int count = 0;
                // Moves the first waiting action plus any following ones up to the next action
                // flagged waitForPrevious. PlayEvent fills this queue only with flagged actions,
                // so that means one action per pass. Example: a queue of [A, B] starts A now and
                // starts B once A finishes.
                foreach(FigTweenAction action in actionWaitQueue)
                {                   
                    if(action.waitForPrevious == true && count > 0)
                    {
                        break;
                    }
                    
                    actionQueue.Add(action);    
                    
                    action.timeStart = -1;
                    action.Init(this.transform, sprite, label);
                    
                    removeActionQueue.Add(action);                              
                    
                    count++;
                }
            }
            
            foreach(FigTweenAction action in removeActionQueue)
            {
                actionWaitQueue.Remove(action);
            }               
            removeActionQueue.Clear();
        }
    }
}
