/*
 * Describes one timed tween step and runs it against a transform and an optional FigSprite or
 * FigSpriteLabel. Init records the start time and, unless overrideStartSettings is set, the
 * current position, scale, alpha and colour. Process is then called each frame; it maps the time
 * elapsed after the delay to progress from 0 to 1 and applies the effect chosen by actionType.
 * When time runs out, Process calls UnInit, which sets the final state and marks the action done
 * with a timeStart of -1. A sprite takes priority over a label whenever both are given.
 */
using UnityEngine;

[System.Serializable]
public class FigTweenAction
{
    public FigTweenActionType actionType;
    
    // Bob/Shake parameters
    public float shakeHeight = 0f;
    public float shakeWidth = 0f;
    public float bobHeight = 0f;
    public float bobWidth = 0f;
    /// <summary>
    /// Total sweep of the bob sine wave in degrees, set by Init to bobTimes*360; bobTimes 5 gives
    /// 1800 degrees, or five full swings.
    /// </summary>
    private float bobTotalAngles = 0f;
    /// <summary>
    /// Flips between 1 and -1 on every Process call, so a shake alternates sides once per frame and
    /// its speed depends on the frame rate.
    /// </summary>
    private int shakeDirection = 1;
    public int bobTimes = 5;
    private float bobSpeed = -1;
    
    // Punch scale
    public Vector3 punchScale = Vector3.one;
    public float spinSpeed = 1f;

    // Alpha To
    public float alphaTo;
    
    // Color To
    public Color colorTo = Color.white;
    
    // Position To
    public Vector3 positionTo = Vector3.zero;
    
    // Scale To
    public Vector3 scaleTo = Vector3.one;
    
    // time for everything
    public float time = 1f;
    [HideInInspector] public float timer = -1f;
    /// <summary>
    /// A value of -1 marks an action that is not running or has finished; Process returns true at
    /// once for it.
    /// </summary>
    public float timeStart = -1f;
    
    // Whether actions occur in local space, or world space, default is true
    public bool isLocal = true;
    
    /// <summary>
    /// When true, Init keeps the start metrics below as set in the Inspector instead of reading
    /// them from the object.
    /// </summary>
    public bool overrideStartSettings = false;
    // Starting Metrics
    public Vector3 posStart;
    public Vector3 localPosStart;
    public Vector3 localScaleStart;
    
    public float alphaStart;
    public float alpha2Start;
    public float alphaShadowStart;
    public Color colorStart;
    public Color color2Start;
    
    // Delay - to add a delay for this action
    public float delay = 0;
    public float cSin = 1f;
    [HideInInspector] public float delayTimer = -1f;
    public bool waitForPrevious = false;
    
    public void Init(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
    {
        timeStart = Time.time;
        
        if(!overrideStartSettings)
        {
            posStart = inTransform.transform.position;
            localPosStart = inTransform.transform.localPosition;
            localScaleStart = inTransform.transform.localScale;
            
            if(inSprite != null)
            {
                alphaStart = inSprite.color.a;
                colorStart = inSprite.color;
            }
            
            // The label's alpha and colour are taken only without a sprite, as only the sprite is
            // animated when both are given.
            else if(inLabel != null)
            {
                alphaStart = inLabel.color.a;
                alpha2Start = inLabel.color2.a;
                alphaShadowStart = inLabel.shadowColor.a;
                colorStart = inLabel.color;
                color2Start = inLabel.color2;
            }
        }
        
        switch(actionType)
        {
        case FigTweenActionType.Bob:
            bobTotalAngles = bobTimes*360;
            break;
            
        case FigTweenActionType.Shake:
            break;
        }
    }
    
    public void UnInit(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
    {
        // Besides snapping to end values, setting timeStart to -1 makes any later Process call
        // report the action as finished.
        timeStart = -1;  // indicates action is done
        
        // Set To Final Positions
        switch(actionType)
        {
            // Bob and Shake end back at their start position, Punch ends at its start scale, and
            // the To types end at their target. Spin has no case, so its last rotation stays.
            case FigTweenActionType.Bob:
                if(isLocal == true)
                {
                    inTransform.localPosition = localPosStart;
                }
                else
                {
                    inTransform.position = posStart;
                }
                break;
            
            case FigTweenActionType.Shake:
                if(isLocal == true)
                {
                    inTransform.localPosition = localPosStart;
                }
                else
                {
                    inTransform.position = posStart;
                }
                break;
                
            case FigTweenActionType.Punch:
                inTransform.localScale = localScaleStart;
                break;
                
            case FigTweenActionType.PositionTo:
                if(isLocal == true)
                {
                    inTransform.localPosition = positionTo;
                }
                else
                {
                    inTransform.position = positionTo;
                }
                break;
                
            case FigTweenActionType.AlphaTo:
                if(inSprite != null)
                {
                    inSprite.color = new Color(inSprite.color.r, inSprite.color.g, inSprite.color.b, alphaTo);
                }
                else if(inLabel != null)
                {
                    inLabel.color = new Color(inLabel.color.r, inLabel.color.g, inLabel.color.b, alphaTo);
                    inLabel.color2 = new Color(inLabel.color2.r, inLabel.color2.g, inLabel.color2.b, alphaTo);
                    inLabel.shadowColor = new Color(inLabel.shadowColor.r, inLabel.shadowColor.g, inLabel.shadowColor.b, alphaTo);
                }
                
                break;
            
            case FigTweenActionType.ColorTo:
                if(inSprite != null)
                {
                    inSprite.color = colorTo;
                }
                else if(inLabel != null)
                {
                    inLabel.color = colorTo;
                    inLabel.color2 = colorTo;
                }
                
                break;
        }
    }
    
    // returns true when we're done!
    public bool Process(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
    {
        if(timeStart == -1) return true;
        
        // Example: with delay 0.5 and time 1, this returns false 0.3 s after Init; at 1.0 s, delta
        // is 0.5 and f is 0.5.
        if(Time.time - timeStart < delay) return false;  // waiting for delay
        
        float delta = Time.time - (timeStart + delay);
        float f = delta / time;
        // Clamping holds f in 0..1, so the frame that overshoots the end still applies exactly the
        // final value before UnInit.
        f = Mathf.Clamp(f, 0f, 1f);
        
        switch(actionType)
        {
            case FigTweenActionType.Bob:
            {
                // The offset is the sine of f times the total angle, scaled down linearly by
                // (1-f). Width and height share one sine, so the object swings along a straight
                // line. Example: bobHeight 2, bobTimes 5 and f 0.05 give the sine of 90 degrees,
                // for an offset of 2*0.95 = 1.9.
                float curBobWidth = bobWidth*(1-f)*Mathf.Sin((f*bobTotalAngles)*Mathf.Deg2Rad);
                float curBobHeight = bobHeight*(1-f)*Mathf.Sin((f*bobTotalAngles)*Mathf.Deg2Rad);
                    
                if(isLocal == true)
                {               
                    inTransform.localPosition = new Vector3(localPosStart.x + curBobWidth, localPosStart.y + curBobHeight, localPosStart.z);
                }
                else
                {
                    inTransform.position = new Vector3(posStart.x + curBobWidth, posStart.y + curBobHeight, posStart.z);
                }
                break;
            }
            
            case FigTweenActionType.Shake:
            {
                float curShakeWidth = shakeWidth*(1-f)*shakeDirection;
                float curShakeHeight = shakeHeight*(1-f)*shakeDirection;

                shakeDirection *= -1;
                
                if(isLocal == true)
                {
                    inTransform.localPosition = new Vector3(localPosStart.x + curShakeWidth, localPosStart.y + curShakeHeight, localPosStart.z);
                }
                else
                {
                    inTransform.position = new Vector3(posStart.x + curShakeWidth, posStart.y + curShakeHeight, posStart.z);
                }
                break;
            }
            
            case FigTweenActionType.Punch:
            {
                // Jumps to punchScale at the start and eases linearly back to the start scale.
                inTransform.localScale = Vector3.Lerp(punchScale, localScaleStart, f);
                break;
            }
            
            case FigTweenActionType.PositionTo:
            {
                // positionTo is read as a local or a world position to match isLocal.
                if(isLocal == true)
                {
                    inTransform.localPosition = Vector3.Lerp(localPosStart, positionTo, f);
                }
                else
                {
                    inTransform.position = Vector3.Lerp(posStart, positionTo, f);
                }
                break;
            }
            
            case FigTweenActionType.Spin:
            {
                // Spin ignores f and turns around z by spinSpeed degrees per second for as long as
                // the action runs.
                inTransform.eulerAngles = new Vector3(inTransform.eulerAngles.x, inTransform.eulerAngles.y, inTransform.eulerAngles.z + (spinSpeed * Time.deltaTime));
                break;
            }
            
            case FigTweenActionType.AlphaTo:
            {
                if(inSprite != null)
                {
                    inSprite.color = new Color(inSprite.color.r, inSprite.color.g, inSprite.color.b, Mathf.Lerp(alphaStart, alphaTo, f));
                }
                else if(inLabel != null)
                {
                    // A label fades its main, second and shadow colours, each from its own
                    // recorded alpha toward the same target.
                    inLabel.color = new Color(inLabel.color.r, inLabel.color.g, inLabel.color.b, Mathf.Lerp(alphaStart, alphaTo, f));
                    inLabel.color2 = new Color(inLabel.color2.r, inLabel.color2.g, inLabel.color2.b, Mathf.Lerp(alpha2Start, alphaTo, f));
                    inLabel.shadowColor = new Color(inLabel.shadowColor.r, inLabel.shadowColor.g, inLabel.shadowColor.b, Mathf.Lerp(alphaShadowStart, alphaTo, f));
                }
                
                break;
            }
            
            case FigTweenActionType.ColorTo:
            {
                if(inSprite != null)
                {
                    inSprite.color = Color.Lerp(colorStart, colorTo, f);
                }
                else if(inLabel != null)            
                {
                    // ColorTo does not touch the label's shadow colour.
                    inLabel.color = Color.Lerp(colorStart, colorTo, f);
                    inLabel.color2 = Color.Lerp(color2Start, colorTo, f);
                }
                
                break;
            }
        }
    
        // The action ends on the first frame after delay plus time has fully passed, using the
        // same delta as above.
        if(delta > time)
        {
            UnInit(inTransform, inSprite, inLabel);
            return true;
        }       
        return false;
    }
}
