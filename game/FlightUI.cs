public class FlightUI : UnityEngine.MonoBehaviour
{
    public float uiOpacity;
    public UnityEngine.GUISkin uiSkin;
    public UnityEngine.Color uiStringColor;
    public string uiString;
    public int spacer;
    private int buttonWidth;
    private int buttonHeight;
    private UnityEngine.Rect blackRect;
    public UnityEngine.Texture2D bgBlack;
    public UnityEngine.Texture2D bgStrip;
    public UnityEngine.Rect status;
    public UnityEngine.Rect statusShadow;
    public UIButton cam;
    public UIButton map;
    public UIButton brakes;
    public UIButton gear;
    public UIButton rudders;
    public UIButton graphics;
    public UnityEngine.Rect pauseRect;
    public UnityEngine.Texture2D pause;
    public Flaps flaps;
    public float rudderSlider;
    public bool rudderTouched;
    public bool scanForBounce;
    public float rudderBounceValue;
    private float oldRuddderValue;
    public bool neverHideUI;
    public bool updateRectsOnUpdate;
    public bool dontUseFlapsUI;
    public bool dontUseRudderUI;
    public bool runUiOnUpdate;
    public UI_Countdown countdown;
    private UnityEngine.Rect countdownRect;
    private UnityEngine.Rect countdownShadow;
    public UI_Navigation navigation;
    private UnityEngine.Rect leftArrowRect;
    private UnityEngine.Rect rightArrowRect;
    private float originalWidth;
    private float originalHeight;
    private UnityEngine.Vector3 scale;
    private UnityEngine.Matrix4x4 svMat;
    private UnityEngine.Vector3 screenPos;
    private UnityEngine.Rect uiRect;
    private UnityEngine.Rect uiRectRaw;
    private UnityEngine.Rect uiRectShadow;
    private UnityEngine.Vector2 uiPivot;
    private UnityEngine.Rect uiLabel;
    private UnityEngine.Rect uiLabelShadow;
    private float yRatio;
    private float xRatio;
    private UnityEngine.Matrix4x4 oldMatrix;
    private float xBuffer;
    public FlightUI() {
        uiOpacity = 1f;
        originalWidth = 960f;
        originalHeight = 640f;
        xBuffer = 128;
    }
    public void Awake()
    {
        flaps.flapsAllignedL = true;
        flaps.flapsAllignedR = true;
        gear.toggled = true;
        if (UnityEngine.Application.isEditor)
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
        graphics.rect.x = 480 - 0.5f * buttonWidth;
        graphics.rect.y += buttonHeight;
        flaps.rect.x = spacer * 4;
        flaps.rect.width = 64;
        flaps.rect.height = 400;
        flaps.rect.y = 320 - flaps.rect.height / 2;
        rudders.rect.width = 480;
        rudders.rect.x = 480 - rudders.rect.width / 2;
        rudders.rect.height = 64;
        rudders.rect.y = 640 - spacer * 4 - rudders.rect.height;
        blackRect.x = 0;
        blackRect.y = 0;
        blackRect.width = 960;
        blackRect.height = buttonHeight + spacer * 2;
        countdownRect = gear.rect;
        countdownRect.x += spacer + pauseRect.width;
        countdownShadow = countdownRect;
        countdownShadow.x += 1;
        countdownShadow.y += 1;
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
        if (UnityEngine.Application.isEditor && updateRectsOnUpdate)
        {
            Start();
        }
        if (cam.rollover > 0)
        {
            cam.rollover -= UnityEngine.Time.deltaTime;
        }
        if (map.rollover > 0)
        {
            map.rollover -= UnityEngine.Time.deltaTime;
        }
        if (brakes.rollover > 0)
        {
            brakes.rollover -= UnityEngine.Time.deltaTime;
        }
        if (gear.rollover > 0)
        {
            gear.rollover -= UnityEngine.Time.deltaTime;
        }
        scanForBounce = rudderTouched;
        rudderTouched = false;
        UnityEngine.Touch[] touches = UnityEngine.Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            if (!rudderTouched)
            {
                UnityEngine.Vector2 touchPos = touches[i].position;
                touchPos.y = UnityEngine.Screen.height - touchPos.y;
                rudderTouched = rudders.rect.Contains(touchPos);
            }
        }
        if (!rudderTouched)
        {
            if (scanForBounce)
            {
                rudderBounceValue = rudderSlider / 4;
                rudderBounceValue *= -1;
            }
            if (rudderBounceValue != 0)
            {
                rudderSlider = UnityEngine.Mathf.MoveTowards(rudderSlider, rudderBounceValue, UnityEngine.Time.deltaTime * 2);
                if (rudderSlider == rudderBounceValue)
                {
                    rudderBounceValue = 0;
                }
            }
            else
            {
                rudderSlider = UnityEngine.Mathf.MoveTowards(rudderSlider, 0f, UnityEngine.Time.deltaTime / 3);
            }
        }
        if (countdown.enable && DialogUI.ended)
        {
            if (uiOpacity <= 0 && countdown.opacity < 1)
            {
                countdown.opacity += UnityEngine.Time.deltaTime;
            }
            else if (uiOpacity > 0 && countdown.opacity > 0)
            {
                countdown.opacity -= UnityEngine.Time.deltaTime * 4;
            }
            if (countdown.timer > 0)
            {
                countdown.timer -= UnityEngine.Time.deltaTime;
            }
            else
            {
                countdown.timer = 0;
            }
            countdown.ts = System.TimeSpan.FromSeconds(countdown.timer);
            if (countdown.timer > 0)
            {
                countdown.formattedString = countdown.label + "\n" + string.Format("{0:D2}:{1:D2}:{2:D2}", countdown.ts.Hours, countdown.ts.Minutes, countdown.ts.Seconds);
            }
            else
            {
                countdown.formattedString = countdown.label;
            }
            if (countdown.timer <= 0 && countdown.blowUpPlaneWhenOnZero)
            {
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
                navigation.opacity += UnityEngine.Time.deltaTime;
            }
            else if (uiOpacity > 0 && navigation.opacity > 0)
            {
                navigation.opacity -= UnityEngine.Time.deltaTime * 4;
            }
            if (navigation.wayPoint != null)
            {
                navigation.leftOrRight = LeftOrRight(navigation.wayPoint);
            }
            WayPointUpdate();
        }
    }
    public void SetupGUIMatrix()
    {
        scale.x = UnityEngine.Screen.width / originalWidth;
        scale.y = UnityEngine.Screen.height / originalHeight;
        scale.z = 1;
        svMat = UnityEngine.GUI.matrix;
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, scale);
    }
    public void EndGUIMatrix()
    {
        UnityEngine.GUI.matrix = svMat;
        UnityEngine.GUI.color = UnityEngine.Color.white;
    }
    private void SetGUIAlpha(float alpha)
    {
        UnityEngine.Color color = UnityEngine.GUI.color;
        color.a = alpha;
        UnityEngine.GUI.color = color;
    }
    public void OnGUI()
    {
        if (!DialogUI.ended)
        {
            return;
        }
        SetupGUIMatrix();
        UnityEngine.GUI.skin = uiSkin;
        if ((map.rollover > 0 && UnityEngine.Time.timeScale == 0) || (PauseMenu.comp != null && PauseMenu.comp.showUI))
        {
            uiOpacity = 0;
        }
        if (neverHideUI && UnityEngine.Application.isEditor)
        {
            uiOpacity = 1;
        }
        SetGUIAlpha(UnityEngine.Mathf.Clamp(uiOpacity, 0f, 0.8f));
        UnityEngine.GUI.DrawTexture(blackRect, bgStrip);
        SetGUIAlpha(0.5f);
        UnityEngine.GUI.DrawTexture(status, bgBlack);
        UnityEngine.GUI.contentColor = UnityEngine.Color.black;
        SetGUIAlpha(1f);
        UnityEngine.GUI.Label(statusShadow, uiString);
        UnityEngine.GUI.contentColor = uiStringColor;
        UnityEngine.GUI.Label(status, uiString);
        UnityEngine.GUI.color = UnityEngine.Color.white;
        UnityEngine.GUI.contentColor = UnityEngine.Color.white;
        SetGUIAlpha(UnityEngine.Mathf.Clamp(uiOpacity, 0f, 1f));
        DrawButton(cam);
        DrawButton(map);
        DrawButton(brakes);
        DrawButton(gear);
        if (map.rollover <= 0 && UnityEngine.Time.timeScale != 0)
        {
            UnityEngine.GUI.color = UnityEngine.Color.white;
            UnityEngine.GUI.contentColor = UnityEngine.Color.white;
            SetGUIAlpha(UnityEngine.Mathf.Clamp(uiOpacity, 0f, 1f));
            if (UnityEngine.GUI.Button(pauseRect, pause, uiSkin.customStyles[0]) && uiOpacity > 0.8f)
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
        UnityEngine.GUI.color = UnityEngine.Color.white;
        UnityEngine.GUI.contentColor = UnityEngine.Color.white;
        SetGUIAlpha(UnityEngine.Mathf.Clamp(uiOpacity, 0f, 0.9f));
        if (!dontUseFlapsUI)
        {
            flaps.oldFlapValue = flaps.flapSlider;
            flaps.flapSlider = UnityEngine.GUI.VerticalSlider(flaps.rect, flaps.flapSlider, 1f, 0f);
            if (flaps.oldFlapValue != flaps.flapSlider)
            {
                flaps.flapsAllignedL = false;
                flaps.flapsAllignedR = false;
            }
        }
        if (!dontUseRudderUI)
        {
            rudderSlider = UnityEngine.GUI.HorizontalSlider(rudders.rect, rudderSlider, -1f, 1f);
        }
        if (countdown.enable)
        {
            SetGUIAlpha(countdown.opacity * 0.5f);
            UnityEngine.GUI.DrawTexture(countdownRect, bgBlack);
            UnityEngine.GUI.contentColor = UnityEngine.Color.black;
            SetGUIAlpha(countdown.opacity);
            UnityEngine.GUI.Label(countdownShadow, countdown.formattedString);
            UnityEngine.GUI.contentColor = uiStringColor;
            SetGUIAlpha(countdown.opacity);
            UnityEngine.GUI.Label(countdownRect, countdown.formattedString);
        }
        SetGUIAlpha(1f);
        if (navigation.enable && !navigation.wayPointOnScreen)
        {
            SetGUIAlpha(navigation.opacity * 0.5f);
            if (navigation.leftOrRight < -navigation.frontSpace)
            {
                if (navigation.leftArrow != null)
                {
                    UnityEngine.GUI.DrawTexture(leftArrowRect, navigation.leftArrow);
                }
            }
            else if (navigation.leftOrRight > navigation.frontSpace && navigation.rightArrow != null)
            {
                UnityEngine.GUI.DrawTexture(rightArrowRect, navigation.rightArrow);
            }
        }
        EndGUIMatrix();
        if (PauseMenu.comp != null && !PauseMenu.comp.showUI)
        {
            WayPointOnGUI();
        }
    }
    public float LeftOrRight(UnityEngine.Transform target)
    {
        UnityEngine.Vector3 forward = transform.TransformDirection(UnityEngine.Vector3.forward);
        UnityEngine.Vector3 toTarget = target.position - transform.position;
        float side;
        if (UnityEngine.Vector3.Dot(forward, toTarget) < 0)
        {
            navigation.facingTarget = false;
            side = (navigation.frontSpace + 5) * -1;
        }
        else
        {
            UnityEngine.Vector3 localTarget = transform.InverseTransformPoint(target.position);
            navigation.facingTarget = true;
            side = localTarget.x;
        }
        return side;
    }
    public void DrawButton(UIButton theButton)
    {
        if (theButton.disabled)
        {
            SetGUIAlpha(UnityEngine.Mathf.Clamp(uiOpacity, 0f, 0.2f));
        }
        else
        {
            SetGUIAlpha(uiOpacity);
        }
        if (theButton.toggled || theButton.rollover > 0)
        {
            UnityEngine.GUI.DrawTexture(theButton.rect, theButton.on);
        }
        else
        {
            UnityEngine.GUI.DrawTexture(theButton.rect, theButton.off);
        }
    }
    public void WayPointUpdate()
    {
        if (navigation.wayPoint != null && navigation.enable)
        {
            xRatio = UnityEngine.Screen.width * 1f / 960f;
            yRatio = UnityEngine.Screen.height * 1f / 640f;
            screenPos = UnityEngine.Camera.mainCamera.WorldToScreenPoint(navigation.wayPoint.position);
            uiRect = new UnityEngine.Rect(screenPos.x - 32 * yRatio, UnityEngine.Screen.height - screenPos.y - 64 * yRatio, 64 * yRatio, 64 * yRatio);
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
                uiOpacity += UnityEngine.Time.deltaTime * 4;
            }
            uiPivot = new UnityEngine.Vector2(uiRect.x + uiRect.width / 2, uiRect.y + uiRect.height / 2);
            UnityEngine.Rect visibleArea = new UnityEngine.Rect(0 - uiRect.width, 0 - uiRect.height, UnityEngine.Screen.width + uiRect.width, UnityEngine.Screen.height + uiRect.height);
            navigation.wayPointOnScreen = navigation.facingTarget && visibleArea.Contains(new UnityEngine.Vector2(uiRect.x, uiRect.y));
        }
        else if (uiOpacity > 0)
        {
            uiOpacity -= UnityEngine.Time.deltaTime * 4;
        }
    }
    public void WayPointOnGUI()
    {
        if (navigation.wayPoint != null && navigation.enable && navigation.facingTarget)
        {
            if (navigation.wayPointLabel != string.Empty)
            {
                UnityEngine.GUI.color = UnityEngine.Color.black;
                SetGUIAlpha(navigation.opacity * 0.5f);
                UnityEngine.GUI.Label(uiLabelShadow, navigation.wayPointLabel, uiSkin.customStyles[1]);
                UnityEngine.GUI.color = UnityEngine.Color.white;
                SetGUIAlpha(navigation.opacity * 1);
                UnityEngine.GUI.Label(uiLabel, navigation.wayPointLabel, uiSkin.customStyles[1]);
                SetGUIAlpha(navigation.opacity * 0.5f);
            }
            SetGUIAlpha(navigation.opacity * 0.5f);
            UnityEngine.GUI.DrawTexture(uiRect, navigation.downArrow);
        }
        else if (navigation.wayPoint == null && navigation.enable && uiOpacity > 0)
        {
            SetGUIAlpha(navigation.opacity * 0.5f);
            UnityEngine.GUI.DrawTexture(uiRect, navigation.downArrow);
        }
    }
}
