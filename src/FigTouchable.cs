/*
 * Makes a scene object respond to touch. It registers itself with FigInputManager on a chosen
 * input layer, and subclasses override the empty Touch* callbacks to react. Registration follows
 * the object's lifecycle: it is made in Start or in a later OnEnable and undone in OnDisable,
 * where a touch still held is released first. Two hit tests are offered: a physics raycast from
 * the HUD camera, and a screen-space box built from a BoxCollider.
 */
using UnityEngine;
using System;

public class FigTouchable : MonoBehaviour
{
    public FigInputLayer touchableInputLayer;
    /// <summary>
    /// When false, the object stays out of the input manager until TouchRegister is called by hand.
    /// </summary>
    public bool touchableRegisterAtStart = true;
    public bool touchableIsDraggable;
    
    // Hide In Inspector
    [HideInInspector] public int fingerID = 0;
    [HideInInspector] public bool isDown = false;
    [HideInInspector] public float downTime = 0f;
    [HideInInspector] public bool isDragging = false;
    
    internal bool registered = false;
    private FigInputLayer registeredLayer;
    public bool highlighted = false;
    public String unityHotKey;
    
    /// <summary>
    /// Stays false until Start has run, so the OnEnable that Unity calls before the first Start
    /// does not register the object a second time.
    /// </summary>
    private bool inited = false;
    
    public virtual void Start()
    {
        if(touchableRegisterAtStart) TouchRegister();
        inited = true;
    }

    public virtual void Accept()
    {
    }

    public virtual void TouchPress(Vector2 inPos)
    {
    }
    
    public virtual void TouchHold()
    {
    }
    
    public virtual void TouchMove(Vector2 inPos)
    {
    }
    
    public virtual void TouchRelease()
    {
    }
    
    public virtual void TouchDragStart(Vector2 inStartPos, Vector2 inPos)
    {
        Debug.Log(this.name + ": Drag start");
    }
    
    public virtual void TouchDrag(Vector2 inPos)
    {
        Debug.Log(this.name + ": Drag");
        // Places the object at the world point 10 units in front of the main camera under the
        // pointer, so it follows the finger at that fixed depth.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, 10f));
        this.transform.position = worldPos;
    }
    
    public virtual void TouchDragRelease(Vector2 inPos)
    {
        Debug.Log(this.name + ": Drag release");
    }
    
    public bool IsBeingTouched(Vector2 inPos)
    {
        Ray r = FigHUDCamera.camInstance.ScreenPointToRay(inPos);
        
        // Every hit along the ray is checked, so the object counts as touched even when other
        // colliders lie in front of it.
        RaycastHit[] raycastHits = Physics.RaycastAll(r, Mathf.Infinity);
        
        for(int i = 0; i < raycastHits.Length; i++)
        {
            if(raycastHits[i].collider == this.collider)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Screen-space box test that adds collider size and centre scaled by own and parent scale to the object's
    /// screen position; needs a BoxCollider and a parent transform.
    /// </summary>
    public bool IsBeingTouchedInScreenBox(Vector2 inPos)
    {       
        Vector3 touchableScreenPos  = FigHUDCamera.camInstance.WorldToScreenPoint(this.transform.position);

        BoxCollider collider = (BoxCollider)this.collider;

        float collWidth = collider.size.x * this.transform.localScale.x * this.transform.parent.localScale.x;
        float collHeight = collider.size.y * this.transform.localScale.y * this.transform.parent.localScale.y;

        float xOffset = collider.center.x * this.transform.localScale.x * this.transform.parent.localScale.x;
        float yOffset = collider.center.y * this.transform.localScale.y * this.transform.parent.localScale.y;
        
        // Example: a box 2 wide with local scale 3 and parent scale 10 gives collWidth 60. With a
        // zero centre at screen x 100, any x from 70 to 130 passes, edges included.
        if(inPos.x >= touchableScreenPos.x + xOffset - (collWidth/2) && inPos.x <= touchableScreenPos.x + xOffset + (collWidth/2) &&
           inPos.y >= touchableScreenPos.y + yOffset - (collHeight/2) && inPos.y <= touchableScreenPos.y + yOffset + (collHeight/2))
        {
            return true;
        }
        return false;
    }
    
    public void TouchRegister()
    {
        registered = true;
        FigInputManager.instance.RegisterTouchable(touchableInputLayer, this);
    }
    
    public void TouchUnregister()
    {
        registered = false;
        // Sends TouchRelease before leaving the manager, so a subclass sees a held press end
        // rather than stay down.
        if(isDown)
        {
            TouchRelease();
            isDown = false;
        }
        FigInputManager inputManager = FigInputManager.instance;
        if(inputManager != null)
        {
            inputManager.UnregisterTouchable(touchableInputLayer, this);
        }
    }
    
    public virtual void OnEnable()
    {
        if(inited && touchableRegisterAtStart) TouchRegister();
    }
    
    public virtual void OnDisable()
    {
        TouchUnregister();
    }
}
