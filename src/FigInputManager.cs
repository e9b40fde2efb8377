/*
 * Routes touch gestures, iCade buttons and Moga controller input to registered FigTouchable
 * objects and offers merged static button and axis queries. Touchables sit in six layer lists;
 * finger events from FingerGestures hit-test them from layer 0 upward, press the first one found
 * and track it by finger ID until release, while one draggable touchable can capture finger 0 for
 * a drag that blocks other touch handling. Each Update refreshes iCade states, then holds touched
 * touchables, drives hotkey presses and sends Accept to highlighted touchables on Fire1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FigInputManager : MonoBehaviour {
    /// <summary>
    /// Minimum seconds between repeated true results from GetAxisAsButton while a direction stays
    /// held.
    /// </summary>
    const float axisAsButtonRepeatDelay = 0.15f;

    static FigInputManager _instance;
    /// <summary>
    /// Lazily finds the scene's FigInputManager and caches it; returns null if none exists.
    /// </summary>
    public static FigInputManager instance
    {
        get {
            if(_instance == null) {
                _instance = (FigInputManager)FindObjectOfType(typeof(FigInputManager));
                if(_instance == null) { return null; }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Subscribes to the static FingerGestures events; OnDisable removes the same six handlers, so
    /// a disabled manager gets no finger callbacks.
    /// </summary>
    public void OnEnable()
    {
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    public void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    public bool mogaButtonRegistered = false;
    public void Awake()
    {
        // Keeps the manager across scene loads, so its layers and the static iCade state persist.
        DontDestroyOnLoad(this);

        // Maps the names used by GetButton, GetButtonDown and GetAxis to Moga button and axis
        // codes; skipped when mogaButtonRegistered is set.
        if (!mogaButtonRegistered)
        {
            MogaInput.RegisterInputButton("Fire1", 96); //MOGA-A
            MogaInput.RegisterInputButton("Fire2", 99); //MOGA-X
            MogaInput.RegisterInputButton("Back", 97); //MOGA-B
            MogaInput.RegisterInputButton("Escape", 108); //MOGA-START
            MogaInput.RegisterInputButton("MenuUp", 19);
            MogaInput.RegisterInputButton("MenuDown", 20);
            MogaInput.RegisterInputButton("MenuRight", 22);
            MogaInput.RegisterInputButton("MenuLeft", 21);
            MogaInput.RegisterInputAxis("Horizontal", 0); //MOGA-LEFT_X
            MogaInput.RegisterInputAxis("Vertical", 1);
        }
    }

    public UnityEngine.Camera HUDCamera;
    public FigTouchable touchableWorld;
    /// <summary>
    /// Layer count; index 0 is hit-tested first and index layerNum - 1 holds touchableWorld, so it
    /// only gets touches no other layer claims.
    /// </summary>
    int layerNum = 6;
    List<FigTouchable>[] layers;
    public void Start()
    {
        // Guarded by inited because RegisterTouchable and UnregisterTouchable also call Start,
        // possibly before Unity does; only the first call builds the layers and iCade states.
        if (!inited)
        {
            inited = true;
            layers = new List<FigTouchable>[layerNum];
            for (int l = 0; l < layerNum; ++l)
            {
                layers[l] = new List<FigTouchable>();
            }

            if (touchableWorld != null)
            {
                layers[layerNum - 1].Add(touchableWorld);
            }

            iCadeBinding.setActive(true);
            // One state per iCadeButton value, stored at the enum's integer value, which GetButton
            // and GetButtonDown rely on when they index iCadeStates by button.
            iCadeStates = new iCadeButtonState[12];
            for (int i = 0; i < 12; ++i)
            {
                iCadeStates[i] = new iCadeButtonState();
                iCadeStates[i].button = (iCadeButton)i;
            }
        }
    }

    public bool pauseInput = false;
    /// <summary>
    /// The touchable captured by a drag from finger 0; while set, finger down, move and drag-begin
    /// events are ignored and Update skips all touchable processing.
    /// </summary>
    FigTouchable draggingTouchable = null;

    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // even if we don't find a touchable the finger picked up, ignore it if something is being dragged
        if (draggingTouchable != null)
        {
            return;
        }

        // Any touch leaves iCade mode and tells listeners, until an iCade button switches it back
        // on in UpdateState.
        if(iCadeActive)
        {
            iCadeActive = false;
            if(iCadeActivateEvent != null)
                iCadeActivateEvent(false);
        }

        bool foundTouchable = false;
        // Stops at the first layer holding a hit and, within it, at the first touchable hit, so a
        // touchable already down still blocks those beneath it even though it is not pressed
        // again.
        for (int l = 0; l < layerNum && foundTouchable == false; ++l)
        {
            List<FigTouchable> layer = layers[l];
            // copy the list since we may modify it
            List<FigTouchable> copy = new List<FigTouchable>();
            copy.AddRange(layer);

            foreach (FigTouchable touchable in copy)
            {
                // TouchPress runs only on the change to down; a touchable already held by another
                // finger keeps that finger's ID.
                if (touchable.IsBeingTouched(fingerPos))
                {
                    if (!touchable.isDown)
                    {
                        touchable.TouchPress(fingerPos);
                        touchable.isDown = true;
                        touchable.fingerID = fingerIndex;
                    }
                    foundTouchable = true;
                    break;
                }
            }
        }
    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // the finger that is dragging a touchable lifts through the drag's end; other fingers still let go
        if (draggingTouchable != null && draggingTouchable.fingerID == fingerIndex)
        {
            return;
        }

        // Unlike finger down, every layer is scanned and every touchable held by this finger is
        // released.
        for (int l = 0; l < layerNum; ++l)
        {
            List<FigTouchable> layer = layers[l];

            // copy the list since we may modify it
            List<FigTouchable> copy = new List<FigTouchable>();
            copy.AddRange(layer);

            foreach (FigTouchable touchable in copy)
            {
                if (touchable.isDown && touchable.fingerID == fingerIndex)
                {
                    touchable.TouchRelease();
                    touchable.isDown = false;
                    touchable.fingerID = -1;
                }
            }
        }
    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // even if we don't find a touchable the finger picked up, ignore this if a touchable is being dragged
        if (draggingTouchable != null)
        {
            return;
        }
        // Only touchables pressed by this finger move, and they get the raw screen position,
        // unlike the drag callbacks.
        for (int l = 0; l < layerNum; ++l)
        {
            List<FigTouchable> layer = layers[l];
            foreach (FigTouchable touchable in layer)
            {
                if (touchable.isDown && touchable.fingerID == fingerIndex)
                {
                    touchable.TouchMove(fingerPos);
                }
            }
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerID, Vector2 fingerPos, Vector2 startPos)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // even if we don't find a touchable the finger picked up, ignore if a touchable is already being dragged
        if (draggingTouchable != null)
        {
            return;
        }

        // Only finger 0 can start a drag; its start position picks the touchable, which must
        // already be down under finger 0 from a finger-down event.
        if (fingerID == 0)
        {
            bool foundTouchable = false;
            for (int l = 0; l < layerNum && foundTouchable == false; ++l)
            {
                List<FigTouchable> layer = layers[l];
                foreach (FigTouchable touchable in layer)
                {
                    if (touchable.IsBeingTouched(startPos))
                    {
                        // starting drag on this touchable!
                        if (touchable.touchableIsDraggable && touchable.isDown && touchable.fingerID == fingerID)
                        {
                            // Positions go from screen pixels to viewport fractions, then are
                            // scaled to a 480 by 320 space; a point at viewport (0.5, 0.25)
                            // becomes (240, 80) on any screen size.
                            Vector2 screenSize = new Vector2(480.0f, 320.0f);
                            Vector2 viewportLoc = HUDCamera.ScreenToViewportPoint(fingerPos);
                            fingerPos = new Vector2(viewportLoc.x * screenSize.x, viewportLoc.y * screenSize.y);
                            Vector2 viewportLoc2 = HUDCamera.ScreenToViewportPoint(startPos);
                            startPos = new Vector2(viewportLoc2.x * screenSize.x, viewportLoc2.y * screenSize.y);
                            touchable.TouchDragStart(startPos, fingerPos);
                            touchable.isDragging = true;
                            draggingTouchable = touchable;
                        }
                        // Any touchable hit at the start position ends the search, so a
                        // non-draggable hit on a higher layer prevents a drag on touchables below
                        // it.
                        foundTouchable = true;
                        break;
                    }
                }
            }
        }
    }

    void FingerGestures_OnFingerDragMove(int fingerID, Vector2 fingerPos, Vector2 startPos)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // don't try to drag if nothing is being dragged
        if (draggingTouchable == null)
        {
            return;
        }
        // if this finger is the one we set off the drag with, update the drag
        if (fingerID == 0)
        {
            Vector2 screenSize = new Vector2(480.0f, 320.0f);
            Vector2 viewportLoc = HUDCamera.ScreenToViewportPoint(fingerPos);
            fingerPos = new Vector2(viewportLoc.x * screenSize.x, viewportLoc.y * screenSize.y);
            draggingTouchable.TouchDrag(fingerPos);
        }
    }

    void FingerGestures_OnFingerDragEnd(int fingerID, Vector2 fingerPos)
    {
        // don't allow touch when input is paused
        if (pauseInput)
        {
            return;
        }
        // don't try to end a drag if nothing is being dragged
        if (draggingTouchable == null)
        {
            return;
        }
        // if this finger is the one we set off the drag with, end the drag
        if (fingerID == 0)
        {
            Vector2 screenSize = new Vector2(480.0f, 320.0f);
            Vector2 viewportLoc = HUDCamera.ScreenToViewportPoint(fingerPos);
            fingerPos = new Vector2(viewportLoc.x * screenSize.x, viewportLoc.y * screenSize.y);
            draggingTouchable.TouchDragRelease(fingerPos);
            // Ending a drag clears isDown without calling TouchRelease, and OnFingerUp of the
            // dragging finger is ignored until draggingTouchable is null, so TouchDragRelease is the
            // only release a dragged touchable gets.
            draggingTouchable.isDown = false;
            draggingTouchable.isDragging = false;
            draggingTouchable = null;
        }
    }

    /// <summary>
    /// Adds the touchable unless that layer already has it, so no layer holds duplicates; the enum
    /// value is used directly as the index and must be below layerNum.
    /// </summary>
    public void RegisterTouchable(FigInputLayer inLayer, FigTouchable inTouchable)
    {
        Start();
        if (!layers[(int)inLayer].Contains(inTouchable))
        {
            layers[(int)inLayer].Add(inTouchable);
        }
    }
    public void UnregisterTouchable(FigInputLayer inLayer, FigTouchable inTouchable)
    {
        Start();
        if (layers[(int)inLayer].Contains(inTouchable))
        {
            layers[(int)inLayer].Remove(inTouchable);
        }
    }
    /// <summary>
    /// When set, UpdateState treats every iCade button as held each frame.
    /// </summary>
    public bool testiCadeActivate = false;
    /// <summary>
    /// Shared by all instances: set by any iCade button press, cleared by any finger down, and read
    /// by Update to set the controller flag.
    /// </summary>
    public static bool iCadeActive = false;

    [Serializable]
    public enum iCadeButton
    {
        JoystickUp,
        JoystickRight,
        JoystickDown,
        JoystickLeft,
        ButtonA,
        ButtonB,
        ButtonC,
        ButtonD,
        ButtonE,
        ButtonF,
        ButtonG,
        ButtonH
    }
    [Serializable]
    public class iCadeButtonState
    {
        // used to map states of the iCade buttons to Moga buttons
        public iCadeButton button;
        public bool isDown;
        public bool initialDown; // wasn't down last update - interpret as a button press

        public iCadeButtonState() { }

        /// <summary>
        /// Reads this button's live value from iCadeBinding.state; over frames pressed, pressed,
        /// released, isDown goes true, true, false and initialDown true, false, false.
        /// </summary>
        public void UpdateState()
        {
            bool newIsDown = false;
            switch (button)
            {
                case iCadeButton.JoystickUp:
                    newIsDown = iCadeBinding.state.JoystickUp;
                    break;
                case iCadeButton.JoystickDown:
                    newIsDown = iCadeBinding.state.JoystickDown;
                    break;
                case iCadeButton.JoystickRight:
                    newIsDown = iCadeBinding.state.JoystickRight;
                    break;
                case iCadeButton.JoystickLeft:
                    newIsDown = iCadeBinding.state.JoystickLeft;
                    break;
                case iCadeButton.ButtonA:
                    newIsDown = iCadeBinding.state.ButtonA;
                    break;
                case iCadeButton.ButtonB:
                    newIsDown = iCadeBinding.state.ButtonB;
                    break;
                case iCadeButton.ButtonC:
                    newIsDown = iCadeBinding.state.ButtonC;
                    break;
                case iCadeButton.ButtonD:
                    newIsDown = iCadeBinding.state.ButtonD;
                    break;
                case iCadeButton.ButtonE:
                    newIsDown = iCadeBinding.state.ButtonE;
                    break;
                case iCadeButton.ButtonF:
                    newIsDown = iCadeBinding.state.ButtonF;
                    break;
                case iCadeButton.ButtonG:
                    newIsDown = iCadeBinding.state.ButtonG;
                    break;
                case iCadeButton.ButtonH:
                    newIsDown = iCadeBinding.state.ButtonH;
                    break;
            }
            // A pressed button switches iCade mode on and raises iCadeActivateEvent once per
            // switch, not every frame.
            if (newIsDown || instance.testiCadeActivate)
            {
                if (!iCadeActive)
                {
                    iCadeActive = true;
                    if(iCadeActivateEvent != null)
                        iCadeActivateEvent(true);
                }

                if (!isDown)
                {
                    // button was not down last frame - only mark as down on the first frame in which it is pressed
                    isDown = true;
                    initialDown = true;
                }
                else
                {
                    initialDown = false;
                }
            }
            else
            {
                isDown = false;
                initialDown = false;
            }
        }
    }
    /// <summary>
    /// Filled in Start; GetButton reads isDown and GetButtonDown reads initialDown from it.
    /// </summary>
    public static iCadeButtonState[] iCadeStates;
    public delegate void iCadeActivateDelegate(bool inActivate);
    public static event iCadeActivateDelegate iCadeActivateEvent;

    private bool inited = false;
    void Update()
    {
        // Must run before the per-button UpdateState calls below, which read the refreshed
        // iCadeBinding.state.
        iCadeBinding.updateState();

        // The controller flag is set while iCade mode is on or MogaInput reports state 1; only
        // this branch changes the sleep timeout.
        if (iCadeActive || MogaInput.GetControllerState() == 1)
        {
            FigPlatformManager.instance.isController = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            FigPlatformManager.instance.isController = false;
        }

        foreach (iCadeButtonState state in iCadeStates)
        {
            state.UpdateState();
        }


        // A drag suspends holds, hotkeys and Accept for every touchable.
        if(draggingTouchable == null)
        { 
            for (int l = 0; l < layerNum; ++l)
            {
                List<FigTouchable> layer = layers[l];

                // copy the list since we may modify it
                List<FigTouchable> copy = new List<FigTouchable>();
                copy.AddRange(layer);

                // Inactive touchables are skipped entirely, so one that is down gets no hold or
                // hotkey release until it is active again.
                foreach (FigTouchable touchable in copy) {
                    // this supports keyboard hotkeys and respects isActive on objects
                    if(touchable.active)
                    {
                        if(touchable.isDown)
                        {
                            // fingerID -10 marks a press made by the hotkey branch below, -1 means
                            // no finger, and other values are FingerGestures finger indices.
                            if(touchable.fingerID == -10)
                            {
                                // the touchable is down from a hotkey input, so we need to check the hotkey input
                                if(touchable.unityHotKey != string.Empty || pauseInput)
                                {
                                    // GetButton returns false while input is paused, so pausing
                                    // also releases touchables held by a hotkey.
                                    if (!GetButton(touchable.unityHotKey))
                                    {
                                        touchable.TouchRelease();
                                        touchable.isDown = false;
                                        touchable.fingerID = -1;
                                    }
                                }
                            }
                            else if(pauseInput)
                            {
                                // this finger is being held on a touchable, but the touch has been ended by pauseInput!
                                touchable.TouchRelease();
                                touchable.isDown = false;
                                touchable.fingerID = -1;
                            }
                            else
                            {
                                // Called every frame a finger keeps the touchable down.
                                touchable.TouchHold();
                            }

                        }
                        else
                        {
                            // update hot keys here
                            bool hotkeyPressed = false;
                            // A held hotkey presses the touchable at (0, 0) and tags it with
                            // fingerID -10, so later frames release it through GetButton instead
                            // of a finger-up event.
                            if(touchable.unityHotKey != string.Empty && !pauseInput && GetButton(touchable.unityHotKey))
                            {
                                touchable.TouchPress(new Vector2(0.0f, 0.0f));
                                touchable.isDown = true;
                                touchable.fingerID = -10;
                                hotkeyPressed = true;
                            }

                            // Highlighted touchables accept on the first frame Fire1 goes down,
                            // but not in the frame a hotkey pressed them.
                            if (!hotkeyPressed && !pauseInput && touchable.highlighted)
                            {
                                if (GetButtonDown("Fire1"))
                                {
                                    touchable.Accept();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Digital sources win over the analog axis: Moga menu buttons first, then the iCade joystick,
    /// then MogaInput's axis; holding both left and right gives -1 because MenuLeft is checked
    /// first.
    /// </summary>
    public static float GetAxis(string inString)
    {
        switch (inString)
        {
            case "Horizontal":
                if (MogaInput.GetButton("MenuLeft"))
                    return -1;
                if (MogaInput.GetButton("MenuRight"))
                    return 1;
                if (iCadeBinding.state.JoystickRight)
                    return 1;
                if (iCadeBinding.state.JoystickLeft)
                    return -1;
                return MogaInput.GetAxis(inString);
            case "Vertical":
                if (MogaInput.GetButton("MenuUp"))
                    return 1;
                if (MogaInput.GetButton("MenuDown"))
                    return -1;
                if (iCadeBinding.state.JoystickUp)
                    return 1;
                if (iCadeBinding.state.JoystickDown)
                    return -1;
                // The Moga vertical axis is negated to match the up-is-positive digital checks, so
                // a raw 0.7 returns -0.7.
                return MogaInput.GetAxis(inString) * -1;
            default:
                return MogaInput.GetAxis(inString);
        }
    }

    /// <summary>
    /// Returns every iCade button that counts as the named input, or null for names without an
    /// iCade mapping, which then go only to MogaInput.
    /// </summary>
    static iCadeButton[] GetiCadeButtonIDsForString(string inString)
    {
        iCadeButton[] returnButtons = null;
        switch (inString)
        {
            case "Accept":
                returnButtons = new iCadeButton[] { iCadeButton.ButtonB, iCadeButton.ButtonC,
                                                      iCadeButton.ButtonD, iCadeButton.ButtonA };
                break;
            case "Escape":
                returnButtons = new iCadeButton[] { iCadeButton.ButtonG }; // Start
                break;
            case "Back":
                returnButtons = new iCadeButton[] { iCadeButton.ButtonB };
                break;
            case "Fire1":
                returnButtons = new iCadeButton[] { iCadeButton.ButtonB, iCadeButton.ButtonC };
                break;
            case "Fire2":
                returnButtons = new iCadeButton[] { iCadeButton.ButtonD, iCadeButton.ButtonA };
                break;
            case "MenuLeft":
                returnButtons = new iCadeButton[] { iCadeButton.JoystickLeft };
                break;
            case "MenuRight":
                returnButtons = new iCadeButton[] { iCadeButton.JoystickRight };
                break;
            case "MenuUp":
                returnButtons = new iCadeButton[] { iCadeButton.JoystickUp };
                break;
            case "MenuDown":
                returnButtons = new iCadeButton[] { iCadeButton.JoystickDown };
                break;
        }
        return returnButtons;
    }

    /// <summary>
    /// True if any mapped iCade button is held, otherwise MogaInput's answer; needs a
    /// FigInputManager in the scene because instance is read first.
    /// </summary>
    public static bool GetButton(string inString)
    {
        // disable input if we should pause it!
        if (instance.pauseInput)
        {
            return false;
        }

        iCadeButton[] iCadeButtons = GetiCadeButtonIDsForString(inString);
        

        if (iCadeButtons != null)
        {
            foreach (iCadeButton button in iCadeButtons)
            {
                if (iCadeStates[(int)button].isDown)
                {
                    return true;
                }
            }
        }

        return MogaInput.GetButton(inString);
    }

    /// <summary>
    /// Last Time.time each direction name returned true from GetAxisAsButton; entries stay after
    /// the stick returns to rest, so the delay counts from the last true result.
    /// </summary>
    static Dictionary<string, double> axisAsButtonDict = new Dictionary<string, double>();
    /// <summary>
    /// Turns a held direction into repeated presses: past the 0.2 threshold it is true on the first
    /// call, then again once 0.15 seconds have passed since the last true. Held from t = 1.00,
    /// calls return true at 1.00, false at 1.10, true at 1.15; as Time.time is fixed within a
    /// frame, a second call in one frame returns false.
    /// </summary>
    static bool GetAxisAsButton(string inString)
    {
        bool returnValue = false;
        switch (inString)
        {
            case "MenuUp":
                if (GetAxis("Vertical") >= 0.2f)
                    returnValue = true;
                break;
            case "MenuDown":
                if (GetAxis("Vertical") <= -0.2f)
                    returnValue = true;
                break;
            case "MenuLeft":
                if (GetAxis("Horizontal") <= -0.2f)
                    returnValue = true;
                break;
            case "MenuRight":
                if (GetAxis("Horizontal") >= 0.2f)
                    returnValue = true;
                break;
        }

        if (!returnValue)
        {
            return false;
        }
        
        if (!axisAsButtonDict.ContainsKey(inString))
        {
            axisAsButtonDict.Add(inString, UnityEngine.Time.time);
            return true;
        }
        else
        {
            if (UnityEngine.Time.time - axisAsButtonDict[inString] >= axisAsButtonRepeatDelay)
            {
                axisAsButtonDict[inString] = UnityEngine.Time.time;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks iCade initialDown first; menu directions then come from GetAxis through the repeat
    /// timer rather than MogaInput.GetButtonDown, so Moga menu buttons and the iCade joystick
    /// auto-repeat while held.
    /// </summary>
    public static bool GetButtonDown(string inString)
    {
        // disable input if we should pause it!
        if (instance.pauseInput)
        {
            return false;
        }

        iCadeButton[] iCadeButtons = GetiCadeButtonIDsForString(inString);

        if (iCadeButtons != null)
        {
            foreach (iCadeButton button in iCadeButtons)
            {
                if (iCadeStates[(int)button].initialDown)
                {
                    return true;
                }
            }
        }

        switch (inString)
        {
            case "MenuUp":
            case "MenuDown":
            case "MenuLeft":
            case "MenuRight":
                return GetAxisAsButton(inString);
            default:
                return MogaInput.GetButtonDown(inString);
        }
    }
}
