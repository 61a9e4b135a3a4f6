/*
 * Draws the flight HUD with immediate-mode GUI in a fixed 960x640 layout, which SetupGUIMatrix
 * scales to the real screen. UI computes the button, slider and panel rectangles at Start, and
 * every frame in the editor when updateRectsOnUpdate is set. Update advances per-frame state:
 * button rollover timers, the rudder slider's spring-back after touches leave it, the countdown
 * timer and the waypoint marker's screen position. OnGUI then draws from that state. uiOpacity is
 * shared by all of them: the pause menu or map zeroes it, waypoint updates fade it, and the
 * countdown and navigation panels fade in only while it is zero.
 */
using UnityEngine;

public class FlightUI : MonoBehaviour
{
    public float uiOpacity = 1f;
    public GUISkin uiSkin;
    public Color uiStringColor;
    public string uiString;
    public int spacer;
    private int buttonWidth;
    private int buttonHeight;
    private Rect blackRect;
    public Texture2D bgBlack;
    public Texture2D bgStrip;
    public Rect status;
    public Rect statusShadow;
    public UIButton cam;
    public UIButton map;
    public UIButton brakes;
    public UIButton gear;
    public UIButton rudders;
    public UIButton graphics;
    public Rect pauseRect;
    public Texture2D pause;
    public Flaps flaps;
    public float rudderSlider;
    /// <summary>
    /// True when a touch lay inside the rudder slider this frame. Update copies the previous
    /// frame's value into scanForBounce, so a release shows up as scanForBounce true and
    /// rudderTouched false.
    /// </summary>
    public bool rudderTouched;
    public bool scanForBounce;
    /// <summary>
    /// Overshoot target the rudder swings to after release; 0 means no bounce is pending.
    /// </summary>
    public float rudderBounceValue;
    private float oldRuddderValue;
    public bool neverHideUI;
    public bool updateRectsOnUpdate;
    public bool dontUseFlapsUI;
    public bool dontUseRudderUI;
    public bool runUiOnUpdate;
    public UI_Countdown countdown;
    private Rect countdownRect;
    private Rect countdownShadow;
    public UI_Navigation navigation;
    private Rect leftArrowRect;
    private Rect rightArrowRect;
    /// <summary>
    /// Reference resolution the whole layout is written in; SetupGUIMatrix divides the screen size
    /// by these to get the GUI scale.
    /// </summary>
    private float originalWidth = 960f;
    private float originalHeight = 640f;
    private Vector3 scale;
    private Matrix4x4 svMat;
    private Vector3 screenPos;
    private Rect uiRect;
    private Rect uiRectRaw;
    private Rect uiRectShadow;
    private Vector2 uiPivot;
    private Rect uiLabel;
    private Rect uiLabelShadow;
    private float yRatio;
    private float xRatio;
    private Matrix4x4 oldMatrix;
    private float xBuffer = 128;
    public void Awake()
    {
        // Flaps start marked as aligned and the gear button starts toggled, so DrawButton shows
        // its "on" texture from the first frame.
        flaps.flapsAllignedL = true;
        flaps.flapsAllignedR = true;
        gear.toggled = true;
        // Only the editor rebuilds rects every frame; builds lay out once and cannot force the UI
        // visible.
        if (Application.isEditor)
        {
            updateRectsOnUpdate = true;
        }
        else
        {
            updateRectsOnUpdate = false;
            neverHideUI = false;
        }
    }
    public void Start()
    {
        UI();
    }
    public void UI()
    {
        spacer = 12;
        // Five buttons and six gaps share the 960 width. With spacer 12 this is (960 - 72) / 5 =
        // 177 in integer division, then minus 12 + 12 / 5 = 14, giving 163.
        buttonWidth = (960 - spacer * 6) / 5;
        buttonHeight = 48;
        buttonWidth -= 12 + spacer / 5;
        status.x = spacer;
        status.y = spacer;
        status.width = buttonWidth;
        status.height = buttonHeight;
        statusShadow = status;
        statusShadow.x += 1;
        statusShadow.y += 1;
        // Buttons run left to right one width plus one spacer apart: cam at 187, map 362, brakes
        // 537, gear 712, and the 64-wide pause button at 887.
        cam.rect.x = spacer + buttonWidth + spacer;
        cam.rect.y = spacer;
        cam.rect.width = buttonWidth;
        cam.rect.height = buttonHeight;
        map.rect = cam.rect;
        map.rect.x += buttonWidth + spacer;
        brakes.rect = map.rect;
        brakes.rect.x += buttonWidth + spacer;
        gear.rect = brakes.rect;
        gear.rect.x += buttonWidth + spacer;
        pauseRect = gear.rect;
        pauseRect.x += buttonWidth + spacer;
        pauseRect.width = 64;
        graphics.rect = cam.rect;
        // Centred horizontally on the 960 layout (480 - 81.5 = 398.5) and one button height below
        // the top row.
        graphics.rect.x = 480 - 0.5f * buttonWidth;
        graphics.rect.y += buttonHeight;
        flaps.rect.x = spacer * 4;
        flaps.rect.width = 64;
        flaps.rect.height = 400;
        // Vertically centred: 320 - 400 / 2 = 120.
        flaps.rect.y = 320 - flaps.rect.height / 2;
        rudders.rect.width = 480;
        rudders.rect.x = 480 - rudders.rect.width / 2;
        rudders.rect.height = 64;
        // 480 wide and centred (x = 240), bottom edge 48 units above the layout's bottom (y = 640
        // - 48 - 64 = 528).
        rudders.rect.y = 640 - spacer * 4 - rudders.rect.height;
        blackRect.x = 0;
        blackRect.y = 0;
        blackRect.width = 960;
        // The top strip covers the button row plus a spacer above and below: 48 + 24 = 72.
        blackRect.height = buttonHeight + spacer * 2;
        countdownRect = gear.rect;
        // Starts from the gear button and moves right by a spacer plus the pause width: 712 + 12 +
        // 64 = 788.
        countdownRect.x += spacer + pauseRect.width;
        countdownShadow = countdownRect;
        countdownShadow.x += 1;
        countdownShadow.y += 1;
        // Arrow rects take the textures' pixel sizes, sit 50 units in from either edge and are
        // vertically centred; a missing texture leaves its rect unchanged.
        if (navigation.enable)
        {
            if (navigation.leftArrow != null)
            {
                leftArrowRect.width = navigation.leftArrow.width;
                leftArrowRect.height = navigation.leftArrow.height;
                leftArrowRect.x = 50;
                leftArrowRect.y = 320 - leftArrowRect.height / 2;
            }
            if (navigation.rightArrow != null)
            {
                rightArrowRect.width = navigation.rightArrow.width;
                rightArrowRect.height = navigation.rightArrow.height;
                rightArrowRect.x = 960 - (rightArrowRect.width + 50);
                rightArrowRect.y = 320 - rightArrowRect.height / 2;
            }
        }
    }
    public void Update()
    {
        // Calls Start, which reruns UI, so layout edits made in the inspector show up live.
        if (Application.isEditor && updateRectsOnUpdate)
        {
            Start();
        }
        // Each rollover is a countdown in seconds; while it is positive DrawButton shows the
        // button's "on" texture.
        if (cam.rollover > 0)
        {
            cam.rollover -= Time.deltaTime;
        }
        if (map.rollover > 0)
        {
            map.rollover -= Time.deltaTime;
        }
        if (brakes.rollover > 0)
        {
            brakes.rollover -= Time.deltaTime;
        }
        if (gear.rollover > 0)
        {
            gear.rollover -= Time.deltaTime;
        }
        // Rudder touch state is rebuilt each frame; the loop stops testing once any touch hits the
        // slider.
        scanForBounce = rudderTouched;
        rudderTouched = false;
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            if (!rudderTouched)
            {
                Vector2 touchPos = touches[i].position;
                // Touch positions have their origin at the bottom left, while GUI rects have
                // theirs at the top left, so y is flipped before the hit test.
                touchPos.y = Screen.height - touchPos.y;
                rudderTouched = rudders.rect.Contains(touchPos);
            }
        }
        if (!rudderTouched)
        {
            if (scanForBounce)
            {
                // On the frame the touch is released, the target becomes a quarter of the slider
                // value on the opposite side. For example, 0.8 gives -0.2, which is reached at 2
                // units per second.
                rudderBounceValue = rudderSlider / 4;
                rudderBounceValue *= -1;
            }
            if (rudderBounceValue != 0)
            {
                rudderSlider = Mathf.MoveTowards(rudderSlider, rudderBounceValue, Time.deltaTime * 2);
                // Once the overshoot target is reached, clearing it hands over to the slow return
                // to centre below.
                if (rudderSlider == rudderBounceValue)
                {
                    rudderBounceValue = 0;
                }
            }
            else
            {
                // With no bounce pending, the slider drifts to 0 at a third of a unit per second.
                // A release at exactly 0 gives a zero target and lands here directly.
                rudderSlider = Mathf.MoveTowards(rudderSlider, 0f, Time.deltaTime / 3);
            }
        }
        if (countdown.enable && DialogUI.ended)
        {
            // The countdown panel fades in at 1 per second while the main UI is hidden, and fades
            // out four times faster when it comes back.
            if (uiOpacity <= 0 && countdown.opacity < 1)
            {
                countdown.opacity += Time.deltaTime;
            }
            else if (uiOpacity > 0 && countdown.opacity > 0)
            {
                countdown.opacity -= Time.deltaTime * 4;
            }
            // The timer is clamped at 0 so the formatted time never goes negative.
            if (countdown.timer > 0)
            {
                countdown.timer -= Time.deltaTime;
            }
            else
            {
                countdown.timer = 0;
            }
            countdown.ts = System.TimeSpan.FromSeconds(countdown.timer);
            if (countdown.timer > 0)
            {
                // For example, 3725 seconds shows the label, a newline, then "01:02:05". At zero
                // only the label is shown.
                countdown.formattedString = countdown.label + "\n" + string.Format("{0:D2}:{1:D2}:{2:D2}", countdown.ts.Hours, countdown.ts.Minutes, countdown.ts.Seconds);
            }
            else
            {
                countdown.formattedString = countdown.label;
            }
            if (countdown.timer <= 0 && countdown.blowUpPlaneWhenOnZero)
            {
                // This message is sent on every frame the timer stays at zero while the flag is
                // set.
                gameObject.SendMessage("explode");
            }
            if (countdown.timer <= 0 && !countdown.created && countdown.createWhenOnZero != null)
            {
                Instantiate(countdown.createWhenOnZero);
                countdown.created = true;
            }
        }
        if (navigation.enable && DialogUI.ended)
        {
            if (uiOpacity <= 0 && navigation.opacity < 1)
            {
                navigation.opacity += Time.deltaTime;
            }
            else if (uiOpacity > 0 && navigation.opacity > 0)
            {
                navigation.opacity -= Time.deltaTime * 4;
            }
            // LeftOrRight also sets facingTarget, which WayPointUpdate and WayPointOnGUI read
            // later this frame.
            if (navigation.wayPoint != null)
            {
                navigation.leftOrRight = LeftOrRight(navigation.wayPoint);
            }
            WayPointUpdate();
        }
    }
    public void SetupGUIMatrix()
    {
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        // Saves the current matrix so EndGUIMatrix can restore it before any unscaled drawing.
        svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    }
    public void EndGUIMatrix()
    {
        GUI.matrix = svMat;
        // Resetting the colour keeps the alpha set here from leaking into later GUI calls.
        GUI.color = Color.white;
    }
    private void SetGUIAlpha(float alpha)
    {
        Color color = GUI.color;
        color.a = alpha;
        GUI.color = color;
    }
    public void OnGUI()
    {
        // Nothing is drawn until the dialog has finished.
        if (!DialogUI.ended)
        {
            return;
        }
        SetupGUIMatrix();
        GUI.skin = uiSkin;
        // Opening the map while time is stopped, or showing the pause menu, hides the HUD by
        // zeroing uiOpacity.
        if ((map.rollover > 0 && Time.timeScale == 0) || (PauseMenu.comp != null && PauseMenu.comp.showUI))
        {
            uiOpacity = 0;
        }
        if (neverHideUI && Application.isEditor)
        {
            uiOpacity = 1;
        }
        // The background strip's alpha is capped at 0.8 and the status box is drawn at a fixed
        // half alpha.
        SetGUIAlpha(Mathf.Clamp(uiOpacity, 0f, 0.8f));
        GUI.DrawTexture(blackRect, bgStrip);
        SetGUIAlpha(0.5f);
        GUI.DrawTexture(status, bgBlack);
        GUI.contentColor = Color.black;
        SetGUIAlpha(1f);
        // The black copy drawn one unit down and right, with the coloured text on top, produces a
        // drop shadow.
        GUI.Label(statusShadow, uiString);
        GUI.contentColor = uiStringColor;
        GUI.Label(status, uiString);
        GUI.color = Color.white;
        GUI.contentColor = Color.white;
        SetGUIAlpha(Mathf.Clamp(uiOpacity, 0f, 1f));
        DrawButton(cam);
        DrawButton(map);
        DrawButton(brakes);
        DrawButton(gear);
        // The pause button is hidden while the map is showing or time is stopped.
        if (map.rollover <= 0 && Time.timeScale != 0)
        {
            GUI.color = Color.white;
            GUI.contentColor = Color.white;
            SetGUIAlpha(Mathf.Clamp(uiOpacity, 0f, 1f));
            // A click only counts when the HUD is almost fully shown, so taps on a fading UI are
            // ignored.
            if (GUI.Button(pauseRect, pause, uiSkin.customStyles[0]) && uiOpacity > 0.8f)
            {
                print("We pressed Pause!");
                if (PauseMenu.comp != null)
                {
                    if (audio != null)
                    {
                        audio.Pause();
                    }
                    uiOpacity = 0;
                    PauseMenu.comp.showUI = true;
                }
            }
        }
        GUI.color = Color.white;
        GUI.contentColor = Color.white;
        SetGUIAlpha(Mathf.Clamp(uiOpacity, 0f, 0.9f));
        if (!dontUseFlapsUI)
        {
            flaps.oldFlapValue = flaps.flapSlider;
            // The slider runs from 1 at the top to 0 at the bottom. Any change clears both aligned
            // flags for the flaps logic.
            flaps.flapSlider = GUI.VerticalSlider(flaps.rect, flaps.flapSlider, 1f, 0f);
            if (flaps.oldFlapValue != flaps.flapSlider)
            {
                flaps.flapsAllignedL = false;
                flaps.flapsAllignedR = false;
            }
        }
        if (!dontUseRudderUI)
        {
            rudderSlider = GUI.HorizontalSlider(rudders.rect, rudderSlider, -1f, 1f);
        }
        // The countdown box and text use the countdown panel's own opacity, not uiOpacity.
        if (countdown.enable)
        {
            SetGUIAlpha(countdown.opacity * 0.5f);
            GUI.DrawTexture(countdownRect, bgBlack);
            GUI.contentColor = Color.black;
            SetGUIAlpha(countdown.opacity);
            GUI.Label(countdownShadow, countdown.formattedString);
            GUI.contentColor = uiStringColor;
            SetGUIAlpha(countdown.opacity);
            GUI.Label(countdownRect, countdown.formattedString);
        }
        SetGUIAlpha(1f);
        if (navigation.enable && !navigation.wayPointOnScreen)
        {
            SetGUIAlpha(navigation.opacity * 0.5f);
            // When the target is behind, LeftOrRight returns -(frontSpace + 5), which always falls
            // below -frontSpace here, so the left arrow is shown. Values within plus or minus
            // frontSpace show no arrow.
            if (navigation.leftOrRight < -navigation.frontSpace)
            {
                if (navigation.leftArrow != null)
                {
                    GUI.DrawTexture(leftArrowRect, navigation.leftArrow);
                }
            }
            else if (navigation.leftOrRight > navigation.frontSpace && navigation.rightArrow != null)
            {
                GUI.DrawTexture(rightArrowRect, navigation.rightArrow);
            }
        }
        // The waypoint marker is drawn after the matrix is restored, because its rects are
        // computed in real screen pixels.
        EndGUIMatrix();
        if (PauseMenu.comp != null && !PauseMenu.comp.showUI)
        {
            WayPointOnGUI();
        }
    }
    public float LeftOrRight(Transform target)
    {
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 toTarget = target.position - transform.position;
        float side;
        // A negative dot product means the target is behind the plane.
        if (Vector3.Dot(forward, toTarget) < 0)
        {
            navigation.facingTarget = false;
            side = (navigation.frontSpace + 5) * -1;
        }
        else
        {
            // Local x is the signed sideways offset: negative to the left, positive to the right.
            Vector3 localTarget = transform.InverseTransformPoint(target.position);
            navigation.facingTarget = true;
            side = localTarget.x;
        }
        return side;
    }
    public void DrawButton(UIButton theButton)
    {
        // Disabled buttons have their alpha capped at 0.2.
        if (theButton.disabled)
        {
            SetGUIAlpha(Mathf.Clamp(uiOpacity, 0f, 0.2f));
        }
        else
        {
            SetGUIAlpha(uiOpacity);
        }
        if (theButton.toggled || theButton.rollover > 0)
        {
            GUI.DrawTexture(theButton.rect, theButton.on);
        }
        else
        {
            GUI.DrawTexture(theButton.rect, theButton.off);
        }
    }
    public void WayPointUpdate()
    {
        if (navigation.wayPoint != null && navigation.enable)
        {
            xRatio = Screen.width * 1f / 960f;
            yRatio = Screen.height * 1f / 640f;
            screenPos = Camera.mainCamera.WorldToScreenPoint(navigation.wayPoint.position);
            // The 64-unit marker is scaled by the height ratio, so a 1280-pixel-high screen gives
            // 128 pixels. It is centred on the waypoint horizontally, with its bottom edge at the
            // waypoint, and screen y is flipped for GUI space.
            uiRect = new Rect(screenPos.x - 32 * yRatio, Screen.height - screenPos.y - 64 * yRatio, 64 * yRatio, 64 * yRatio);
            uiRectShadow = uiRect;
            uiRectShadow.x += 1;
            uiRectShadow.y += 1;
            uiLabel = uiRect;
            uiLabel.height = 24;
            uiLabelShadow = uiLabel;
            uiLabelShadow.x += 1;
            uiLabelShadow.y += 1;
            if (uiOpacity < 1)
            {
                // While a waypoint exists, uiOpacity is raised toward 1 at 4 per second. This also
                // restores the HUD after it was hidden.
                uiOpacity += Time.deltaTime * 4;
            }
            uiPivot = new Vector2(uiRect.x + uiRect.width / 2, uiRect.y + uiRect.height / 2);
            // The area extends one marker size past the left and top edges, so a marker only
            // partly off screen still counts as on screen. Its top-left corner is what is tested.
            Rect visibleArea = new Rect(0 - uiRect.width, 0 - uiRect.height, Screen.width + uiRect.width, Screen.height + uiRect.height);
            navigation.wayPointOnScreen = navigation.facingTarget && visibleArea.Contains(new Vector2(uiRect.x, uiRect.y));
        }
        else if (uiOpacity > 0)
        {
            // With no waypoint, uiOpacity fades out at the same rate it fades in.
            uiOpacity -= Time.deltaTime * 4;
        }
    }
    public void WayPointOnGUI()
    {
        if (navigation.wayPoint != null && navigation.enable && navigation.facingTarget)
        {
            // The label is drawn only when it is non-empty, with a half-alpha black copy
            // underneath as its shadow.
            if (navigation.wayPointLabel != string.Empty)
            {
                GUI.color = Color.black;
                SetGUIAlpha(navigation.opacity * 0.5f);
                GUI.Label(uiLabelShadow, navigation.wayPointLabel, uiSkin.customStyles[1]);
                GUI.color = Color.white;
                SetGUIAlpha(navigation.opacity * 1);
                GUI.Label(uiLabel, navigation.wayPointLabel, uiSkin.customStyles[1]);
                SetGUIAlpha(navigation.opacity * 0.5f);
            }
            SetGUIAlpha(navigation.opacity * 0.5f);
            GUI.DrawTexture(uiRect, navigation.downArrow);
        }
        else if (navigation.wayPoint == null && navigation.enable && uiOpacity > 0)
        {
            // After the waypoint is cleared, the arrow stays at its last rect until uiOpacity has
            // faded out.
            SetGUIAlpha(navigation.opacity * 0.5f);
            GUI.DrawTexture(uiRect, navigation.downArrow);
        }
    }
}
