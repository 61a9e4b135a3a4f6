/*
 * Drives a scrollable strip of photo thumbnails that the user drags or swipes along the gallery's
 * right axis, and lets the user zoom into one thumbnail at a time. Each frame LateUpdate reads
 * mouse or first-touch input, ManageInputScrolling turns it into a distance along the strip,
 * ScrollGallery moves the gallery transform or starts a recentering effect, and UpdateGallery
 * reads the resulting position back to pick the selected index and flip thumbnails. All scroll
 * state is one offset: the gallery sits at the base position plus offset times its right axis, and
 * index i is centred at offset -i × spacing × |scale.x|. Zooming is a two-step handshake:
 * SetupThumbnailZoom starts the zoom animation and blocks scrolling, and PostZoomInSetup or
 * PostZoomOutSetup must run afterwards to rebuild the layout and unblock it. Boolean handlers can
 * veto zooms and recenterings.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one UniflowThumbnail per photoList entry, all parented to this transform and spaced along
/// its local x axis; the order in m_rThumbnails matches the order in photoList.
/// </summary>
public class UniflowGallery : MonoBehaviour
{
    /// <summary>
    /// Chooses which set of left, centred and right flipping poses the galleryLayout setter writes;
    /// a value only takes effect through that setter.
    /// </summary>
    public enum EUniflowGalleryLayout
    {
        Horizontal = 0,
        Vertical,
        DiagonalUpLeft,
        DiagonalUpRight,
        JukeboxLeft,
        JukeboxRight
    };

    /// <summary>
    /// Raised by UpdateGallery whenever the index read back from the gallery position changes, with
    /// the thumbnails at the old and the new index.
    /// </summary>
    public delegate void OnSelectedThumbnailUpdate(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailPrevious,
                                                   UniflowThumbnail a_rThumbnailSelected);
    /// <summary>
    /// Every attached handler is invoked on a zoom request and the results are ANDed, so a single
    /// false cancels the zoom; attaching any handler also overrides zoomThumbnailOnClick.
    /// </summary>
    public delegate bool OnThumbnailClickEvent(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailClicked);
    public delegate void OnThumbnailZoomInEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedIn);
    public delegate void OnThumbnailZoomInEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedIn);
    public delegate void OnThumbnailZoomOutEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedOut);
    public delegate void OnThumbnailZoomOutEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedOut);
    /// <summary>
    /// Veto hook for StartRecentering: every handler runs, and one false result stops the
    /// recentering effect from starting.
    /// </summary>
    public delegate bool OnRecenteringEvent(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailFrom,
                                            UniflowThumbnail a_rThumbnailTo);
    public delegate void OnRecenteringEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailFrom,
                                                  UniflowThumbnail a_rThumbnailTo);
    /// <summary>
    /// Raised both when a recentering is stopped by a drag and when the effect reports its own end.
    /// </summary>
    public delegate void OnRecenteringEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailSelected);

    /// <summary>
    /// Resources.Load finds these only inside a Resources folder under exactly these names; the
    /// material is loaded once per process, the prefabs once per gallery.
    /// </summary>
    public const string mc_oZoomMaterialPath = "mat_UniflowThumbnailAlwaysVisible";
    public const string mc_oThumbnailPrefabPath = "prefab_UniflowThumbnail";
    public const string mc_oBackgroundPrefabPath = "prefab_UniflowBackground";
    public const string mc_oGizmoIconPath = "icon_Uniflow.png";

    /// <summary>
    /// Static, so it is shared by every gallery; each thumbnail receives its own Instantiate copy
    /// in AddThumbnailToGallery.
    /// </summary>
    public static Material ms_oZoomedThumbnailMaterial;

    /// <summary>
    /// Read in Awake to decide how many thumbnails exist; editing the list later adds none, while
    /// AddThumbnailToGallery and the selectedThumbnailAtStart setter still read it.
    /// </summary>
    public List<Texture2D> photoList;

    // Fine-tuning assets
    public bool zoomThumbnailOnClick=true;
    public Color ambientColor=Color.grey;

    /// <summary>
    /// Poses filled by the galleryLayout setter for thumbnails on the left, in the centre and on
    /// the right: position, Euler rotation and scale. Every layout leaves the three scales at zero.
    /// </summary>
    [HideInInspector] public Vector3 leftFlippingPosition;
    [HideInInspector] public Vector3 leftFlippingRotation;
    [HideInInspector] public float leftFlippingScale;
    [HideInInspector] public Vector3 centeredFlippingPosition;
    [HideInInspector] public Vector3 centeredFlippingRotation;
    [HideInInspector] public float centeredFlippingScale;
    [HideInInspector] public Vector3 rightFlippingPosition;
    [HideInInspector] public Vector3 rightFlippingRotation;
    [HideInInspector] public float rightFlippingScale;

    /// <summary>
    /// Index shown when Start runs; its property keeps it in [0, photoList.Count-1].
    /// </summary>
    [SerializeField] [HideInInspector] int m_iSelectedThumbnailAtStart;
    /// <summary>
    /// Index of the thumbnail nearest the current gallery position, recomputed every frame by
    /// UpdateGallery; it is not the recentering target.
    /// </summary>
    [SerializeField] [HideInInspector] int m_iSelectedThumbnailIndex;
    [SerializeField] [HideInInspector] EUniflowGalleryLayout m_eGalleryLayout;

    /// <summary>
    /// Half the width of the input band around the strip; a pointer whose hit point lies farther
    /// than this from the strip's line does not scroll.
    /// </summary>
    [SerializeField] [HideInInspector] float m_fPlaneColliderHalfSize=1.5f;
    /// <summary>
    /// Width multiplier applied to each thumbnail's x scale, to the zoom fitting and to the gizmo
    /// box.
    /// </summary>
    [SerializeField] [HideInInspector] float m_fThumbnailRatio=1.0f;
    /// <summary>
    /// Screen distance in pixels that the input must travel from its first point before dragging
    /// counts as scrolling; below it, the press can still trigger a zoom.
    /// </summary>
    float m_fScrollingThreshold=7.0f;
    /// <summary>
    /// Input speed in pixels per second at or above which the current movement is recorded as a
    /// swipe.
    /// </summary>
    float m_fMinDistanceToSwipe=175.0f;
    /// <summary>
    /// Speed in pixels per second from which a slower movement clears a pending swipe; anything
    /// slower than this leaves the flag unchanged, so a brief pause just before release keeps the
    /// flick.
    /// </summary>
    float m_fSwipeLowPassFilter=10.0f;
    /// <summary>
    /// Gap between neighbouring thumbnails in local x units; replaced by a zoom-specific value
    /// while zoomed and restored from m_fSavedThumbnailSpacing on zoom out.
    /// </summary>
    [SerializeField] [HideInInspector] float m_fThumbnailSpacing=0.35f;

    /// <summary>
    /// Duration in seconds; it is also the upper cap on the shortened duration of zoom-mode swipes.
    /// </summary>
    float m_fRecenteringDuration=0.25f;
    float m_fFlippingDuration=0.45f;
    float m_fZoomingDuration=0.3f;
    /// <summary>
    /// Cleared during zoom transitions so that neither input nor the selectedThumbnail setter moves
    /// the gallery.
    /// </summary>
    bool m_bCanScroll=true;
    /// <summary>
    /// Scales how far a non-zoomed swipe throws the gallery: the extra offset is swipe speed ×
    /// m_fRecenteringDuration × this factor.
    /// </summary>
    float m_fSwipeScrollingFactor=0.2f;

    // User-attachable event handlers
    OnSelectedThumbnailUpdate m_dOnSelectedThumbUpdateHandler;
    OnThumbnailClickEvent m_dOnThumbClickEventHandler;
    OnThumbnailZoomInEffectStart m_dOnThumbZoomInEffectStartHandler;
    OnThumbnailZoomInEffectEnd m_dOnThumbZoomInEffectEndHandler;
    OnThumbnailZoomOutEffectStart m_dOnThumbZoomOutEffectStartHandler;
    OnThumbnailZoomOutEffectEnd m_dOnThumbZoomOutEffectEndHandler;
    OnRecenteringEvent m_dOnRecenteringEventHandler;
    OnRecenteringEffectStart m_dOnRecenteringEffectStartHandler;
    OnRecenteringEffectEnd m_dOnRecenteringEffectEndHandler;

    // Internal objects and variables
    List<UniflowThumbnail> m_rThumbnails;
    /// <summary>
    /// Set from photoList.Count in Awake only; every index clamp in the class uses it.
    /// </summary>
    int m_iThumbnailCount;
    /// <summary>
    /// Component added in Awake that animates the gallery's local position; ScrollGallery and
    /// StartRecentering keep its offsets in step with m_fScrollingOffset.
    /// </summary>
    UIEffectTransformRelativeCoords m_rUIEffectRecentring;

    /// <summary>
    /// Local position at offset zero, with thumbnail 0 at the rest spot; PostZoomInSetup moves it
    /// so the selected thumbnail lands on the zoom position.
    /// </summary>
    Vector3 m_f3BasePosition;
    /// <summary>
    /// Signed distance along localRight from m_f3BasePosition; the slot for index i is -i × pitch,
    /// so in use it is zero or negative.
    /// </summary>
    float m_fScrollingOffset;
    /// <summary>
    /// Set on every dragging frame so that, on the first frame without a drag, ScrollGallery snaps
    /// to a thumbnail.
    /// </summary>
    bool m_bIsRecenteringPending;

    bool m_bZoomMode;

    bool m_bIsUserScrolling;
    /// <summary>
    /// Set by a fast input frame and consumed once by ScrollGallery after the drag ends.
    /// </summary>
    bool m_bIsUserSwipePending;
    /// <summary>
    /// Becomes true once the drag has travelled m_fScrollingThreshold from its first point and
    /// stays true until input ends, which also blocks zooming for that press.
    /// </summary>
    bool m_bUserScrolledEnough;
    bool m_bUserInput;
    /// <summary>
    /// Selected index at the moment the drag crossed the threshold; used to tell which way the user
    /// has been scrolling.
    /// </summary>
    int m_iIndexScrollingStartedOn;
    /// <summary>
    /// Scrolling value per second from the last fast input frame; its sign gives the swipe
    /// direction.
    /// </summary>
    float m_fSwipeMovement;
    /// <summary>
    /// Width of the prefab renderer, read in Awake; it caps the threshold used to snap after a
    /// drag.
    /// </summary>
    float m_fMaxScrollingThresholdToNextThumbnail;

    /// <summary>
    /// Screen positions of the press start and of the previous frame; z stays zero for touches.
    /// </summary>
    Vector3 m_f3FirstInputPosition;
    Vector3 m_f3PreviousInputPosition;

    Transform m_rCachedTransform;
    /// <summary>
    /// |localScale.x| cached in Awake; multiplied by the spacing it gives the pitch in parent
    /// units, so later scale changes are not picked up.
    /// </summary>
    float m_fCachedScaledRightMagnitude;
    /// <summary>
    /// Values saved by PostZoomInSetup and restored when zooming out.
    /// </summary>
    float m_fSavedThumbnailSpacing;
    Vector3 m_f3SavedLocalBasePosition;
    /// <summary>
    /// World pose the zoomed thumbnail moves to and back from, computed from the camera when
    /// zooming in.
    /// </summary>
    Vector3 m_f3ZoomModeWorldPosition;
    Quaternion m_oSavedLocalRotation;
    Quaternion m_oZoomModeWorldRotation;

    // Background
    GameObject m_rGalleryBackground;
    GameObject m_rThumbnailPrefab;
    GameObject m_rGalleryBackgroundPrefab;


    ////////////////////////////////////////////////////////////////////////////////
    // Properties
    ////////////////////////////////////////////////////////////////////////////////
    public int selectedThumbnailAtStart
    {
        get{ return m_iSelectedThumbnailAtStart; }
        // Clamps to the last photo index, or to 0 for an empty list; with 5 photos, 9 becomes 4
        // and -2 becomes 0.
        set
        {
            int iMax=photoList.Count;
            if  ( iMax>0 )
            {
                --iMax;
            }
            m_iSelectedThumbnailAtStart = Mathf.Clamp( value, 0, iMax );
        }
    }
    
    public int selectedThumbnail
    {
        get{ return m_iSelectedThumbnailIndex; }
        // Requests a move instead of setting the field: the value is clamped and a recentering
        // starts, and the getter changes only once UpdateGallery sees the gallery near the new
        // thumbnail. Ignored while m_bCanScroll is false.
        set
        {
            if  ( m_bCanScroll )
            {
                int iNewSelectedThumbIndex=Mathf.Clamp( value, 0, m_iThumbnailCount-1 );
                StartRecentering( iNewSelectedThumbIndex );
            }
        }
    }
    
    public float thumbnailRatio
    {
        get{ return m_fThumbnailRatio; }
        // Kept strictly positive; thumbnails created afterwards and the zoom computations use the
        // new value.
        set{ m_fThumbnailRatio = Mathf.Clamp( value, float.Epsilon, float.MaxValue ); }
    }
    
    public float thumbnailSpacing
    {
        get{ return m_fThumbnailSpacing; }
        // Kept strictly positive, because ScrollingOffset2ThumbnailIndex divides by the pitch
        // derived from it.
        set{ m_fThumbnailSpacing = Mathf.Clamp( value, float.Epsilon, float.PositiveInfinity ); }
    }
    
    public float planeColliderSize
    {
        get{ return m_fPlaneColliderHalfSize*2.0f; }
        // Stores half of the given size; a size of 3 gives the default half size of 1.5.
        set{ m_fPlaneColliderHalfSize = Mathf.Clamp( value*0.5f, float.Epsilon, float.PositiveInfinity ); }
    }
    
    public EUniflowGalleryLayout galleryLayout
    {
        get{ return m_eGalleryLayout; }
        // Resets all nine pose fields to zero first, so a layout sets only the components it
        // lists. Values edited by hand are lost, even when the same layout is assigned again.
        set
        {
            leftFlippingPosition = Vector3.zero;
            centeredFlippingPosition = Vector3.zero;
            rightFlippingPosition = Vector3.zero;
            leftFlippingRotation= Vector3.zero;
            centeredFlippingRotation = Vector3.zero;
            rightFlippingRotation = Vector3.zero;
            leftFlippingScale = 0.0f;
            centeredFlippingScale = 0.0f;
            rightFlippingScale = 0.0f;
            switch(value)
            {
            case EUniflowGalleryLayout.Horizontal:
                leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -80.0f;
                centeredFlippingPosition.z = -0.5f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = 80.0f;
                break;
                
            case EUniflowGalleryLayout.Vertical:
                leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -80.0f;
                leftFlippingRotation.z = -90.0f;
                centeredFlippingPosition.z = -0.5f;
                centeredFlippingRotation.z = -90.0f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = 80.0f;
                rightFlippingRotation.z = -90.0f;
                break;
                
            case EUniflowGalleryLayout.DiagonalUpLeft:
                leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -80.0f;
                centeredFlippingPosition.z = -0.5f;
                centeredFlippingRotation.z = -45.0f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = 80.0f;
                break;
                
            case EUniflowGalleryLayout.DiagonalUpRight:
                leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -80.0f;
                centeredFlippingPosition.z = -0.5f;
                centeredFlippingRotation.z = +45.0f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = 80.0f;
                break;

            // Jukebox layouts turn the centred pose 90° about y and place it at z +1.5 (left) or
            // -1.5 (right); the left and right poses share one side-on rotation.
            case EUniflowGalleryLayout.JukeboxLeft:
                leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -90.0f;
                leftFlippingRotation.z = -270.0f;
                centeredFlippingPosition.z = 1.5f;
                centeredFlippingRotation.y = -90.0f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = -90.0f;
                rightFlippingRotation.z = -270.0f;
                break;

            case EUniflowGalleryLayout.JukeboxRight:
                    leftFlippingPosition.x = -0.75f;
                leftFlippingRotation.y = -90.0f;
                leftFlippingRotation.z = -270.0f;
                centeredFlippingPosition.z = -1.5f;
                centeredFlippingRotation.y = -90.0f;
                rightFlippingPosition.x = 0.75f;
                rightFlippingRotation.y = -90.0f;
                rightFlippingRotation.z = -270.0f;
                break;
            }
            m_eGalleryLayout = value;
        }
    }
    
    // User-attachable event handlers
    public OnSelectedThumbnailUpdate onSelectedThumbnailUpdateHandler
    {
        get
        {
            return m_dOnSelectedThumbUpdateHandler;
        }
        set
        {
            m_dOnSelectedThumbUpdateHandler = value;
        }
    }

    public OnThumbnailClickEvent onThumbnailClickEventHandler
    {
        get
        {
            return m_dOnThumbClickEventHandler;
        }
        set
        {
            m_dOnThumbClickEventHandler = value;
        }
    }

    public OnThumbnailZoomInEffectStart onThumbnailZoomInEffectStartHandler
    {
        get
        {
            return m_dOnThumbZoomInEffectStartHandler;
        }
        set
        {
            m_dOnThumbZoomInEffectStartHandler = value;
        }
    }

    public OnThumbnailZoomInEffectEnd onThumbnailZoomInEffectEndHandler
    {
        get
        {
            return m_dOnThumbZoomInEffectEndHandler;
        }
        set
        {
            m_dOnThumbZoomInEffectEndHandler = value;
        }
    }

    public OnThumbnailZoomOutEffectStart onThumbnailZoomOutEffectStartHandler
    {
        get
        {
            return m_dOnThumbZoomOutEffectStartHandler;
        }
        set
        {
            m_dOnThumbZoomOutEffectStartHandler = value;
        }
    }

    public OnThumbnailZoomOutEffectEnd onThumbnailZoomOutEffectEndHandler
    {
        get
        {
            return m_dOnThumbZoomOutEffectEndHandler;
        }
        set
        {
            m_dOnThumbZoomOutEffectEndHandler = value;
        }
    }

    public OnRecenteringEvent onRecenteringEventHandler
    {
        get
        {
            return m_dOnRecenteringEventHandler;
        }
        set
        {
            m_dOnRecenteringEventHandler = value;
        }
    }

    public OnRecenteringEffectStart onRecenteringEffectStartHandler
    {
        get
        {
            return m_dOnRecenteringEffectStartHandler;
        }
        set
        {
            m_dOnRecenteringEffectStartHandler = value;
        }
    }

    public OnRecenteringEffectEnd onRecenteringEffectEndHandler
    {
        get
        {
            return m_dOnRecenteringEffectEndHandler;
        }
        set
        {
            m_dOnRecenteringEffectEndHandler = value;
        }
    }
    
    public bool isZoomed
    {
        get
        {
            return m_bZoomMode;
        }
    }
    
    public bool isScrolling
    {
        get
        {
            return m_bIsUserScrolling;
        }
    }
    
    public float flippingDuration
    {
        get{ return m_fFlippingDuration; }
    }
    
    public float zoomingDuration
    {
        get{ return m_fZoomingDuration; }
    }
    
    /// <summary>
    /// The gallery's right axis expressed in parent space and normalised, because offsets are added
    /// to localPosition; with no parent, world space and parent space coincide.
    /// </summary>
    Vector3 localRight
    {
        get{ 
            if  (m_rCachedTransform.parent != null)
            {
                return m_rCachedTransform.parent.InverseTransformDirection(m_rCachedTransform.right).normalized;
            }
            return m_rCachedTransform.right; }
    }

    
    
    /// <summary>
    /// Order matters: the transform is cached and the list created before AddThumbnailToGallery
    /// parents and stores thumbnails, and the recentering component exists before Start or any
    /// input uses it.
    /// </summary>
    public void Awake()
    {
        if  ( ms_oZoomedThumbnailMaterial == null )
        {
            // Only the first gallery to wake loads it; the others reuse the static reference.
            ms_oZoomedThumbnailMaterial = Resources.Load(mc_oZoomMaterialPath, typeof(Material)) as Material;
        }
        
        m_rCachedTransform = transform;
        m_f3BasePosition = m_rCachedTransform.localPosition;
        
        // Vector3.Scale with Vector3.right keeps only x, so this is |localScale.x|; a scale of
        // (2,1,1) gives 2.
        m_fCachedScaledRightMagnitude = Vector3.Scale(m_rCachedTransform.localScale, Vector3.right).magnitude;
        
        m_rUIEffectRecentring = gameObject.AddComponent<UIEffectTransformRelativeCoords>();
        m_rUIEffectRecentring.Init();
        // EndOfRecenteringEffect resyncs m_fScrollingOffset with wherever the effect leaves the
        // gallery.
        m_rUIEffectRecentring.effectEndedDelegate += EndOfRecenteringEffect;
        
        m_rThumbnailPrefab = Resources.Load(mc_oThumbnailPrefabPath, typeof(GameObject)) as GameObject;
        m_iThumbnailCount = photoList.Count;
        m_rThumbnails = new List<UniflowThumbnail>();
        for  ( int iIter=0; iIter < m_iThumbnailCount; ++iIter )
        {
            AddThumbnailToGallery( m_rThumbnailPrefab, iIter );
        }

        // Try to load the background and set it up
        m_rGalleryBackgroundPrefab = Resources.Load(mc_oBackgroundPrefabPath, typeof(GameObject)) as GameObject;
        // Created at the world origin, unparented, and left inactive until a zoom fades it in.
        m_rGalleryBackground = Instantiate( m_rGalleryBackgroundPrefab, Vector3.zero, m_rGalleryBackgroundPrefab.transform.localRotation ) as GameObject;
        UniflowZoomBackground rUniflowBackground = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
        rUniflowBackground.Init( this );
        m_rGalleryBackground.active = false;
        
        // Measured on the prefab asset's own renderer, not on a scaled instance.
        m_fMaxScrollingThresholdToNextThumbnail = m_rThumbnailPrefab.renderer.bounds.size.x;
    }
    

    /// <summary>
    /// Snaps to the start index without animation: thumbnails before it are forced to the left
    /// pose, those after it to the right pose, and the selected one to the centre. For index 0 the
    /// first range is 0..-1 and runs no iterations.
    /// </summary>
    public virtual void Start()
    {
        // Seeds the previous mouse position so the first desktop frame does not measure a jump
        // from zero.
        m_f3PreviousInputPosition = Input.mousePosition;
        m_iSelectedThumbnailIndex = m_iSelectedThumbnailAtStart;
        m_fScrollingOffset = ThumbnailIndex2ScrollingOffset( m_iSelectedThumbnailIndex );
                
        UpdateUnselectedThumbnails( 0, m_iSelectedThumbnailIndex-1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, true );
        UpdateUnselectedThumbnails( m_iSelectedThumbnailIndex+1, m_iThumbnailCount-1, UniflowThumbnail.EThumbnailFlippingAnimation.Right, true );
        UpdateSelectedThumb( m_iSelectedThumbnailIndex, true );
        m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
    }
    

    /// <summary>
    /// Per-frame pipeline: gather raw screen input, turn it into a scroll value, move or snap the
    /// gallery, then update the selection. UpdateGallery comes last because it derives the index
    /// from where ScrollGallery and the recentering effect left the transform.
    /// </summary>
    void LateUpdate()
    {
        // Manage inputs
        Vector3 f3RawInputPosition = Vector3.zero;
        Vector3 f3RawInputMovement = Vector3.zero;
        switch(Application.platform)
        {
            // Xbox360 or PS3 support
            case RuntimePlatform.XBOX360:
            case RuntimePlatform.PS3:
            case RuntimePlatform.WiiPlayer:
                // The input vectors stay zero on these platforms, and the warning is logged every
                // frame.
                Debug.LogWarning("/!\\ !!! Uniflow Gallery: consoles are not supported !!! /!\\");
                break;
                
            // Mobile support
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                // Only the first touch drives the gallery. On the first frame of a touch, the
                // previous position is set to the touch point, so that frame's movement is zero
                // instead of a jump from where the last touch ended.
                if  ( Input.touchCount > 0 )
                {
                    Touch rFingerTouch = Input.touches[0];
                    if  ( !m_bUserInput )
                    {
                        m_f3PreviousInputPosition.x = rFingerTouch.position.x;
                        m_f3PreviousInputPosition.y = rFingerTouch.position.y;
                        m_f3PreviousInputPosition.z = 0.0f;
                        m_f3FirstInputPosition = m_f3PreviousInputPosition;
                    }
                    m_bUserInput = true;
                    f3RawInputPosition.x = rFingerTouch.position.x;
                    f3RawInputPosition.y = rFingerTouch.position.y;
                    f3RawInputMovement = f3RawInputPosition - m_f3PreviousInputPosition;
                    m_f3PreviousInputPosition = f3RawInputPosition;
                }
                else
                {
                    m_bUserInput = false;
                }
                break;

            // Desktop support
            default:
                // Only the left mouse button drags.
                if  ( Input.GetMouseButton(0) )
                {
                    if  ( !m_bUserInput )
                    {
                        m_f3FirstInputPosition = Input.mousePosition;
                    }
                    m_bUserInput = true;
                    
                    f3RawInputPosition = Input.mousePosition;
                    f3RawInputMovement = f3RawInputPosition - m_f3PreviousInputPosition;
                }
                else
                {
                    m_bUserInput = false;
                }

                // Updated even while the button is up, so on the frame the button goes down,
                // movement is measured from the previous frame's cursor position.
                m_f3PreviousInputPosition = Input.mousePosition;
                break;
        }

        // Scrolling inputs & impact
        float fNewScrollingValue = ManageInputScrolling( f3RawInputPosition, f3RawInputMovement, m_bUserInput );
        ScrollGallery( fNewScrollingValue );

        // Update the thumbs if the gallery got scrolled
        UpdateGallery();
    }

    
    /// <summary>
    /// Creates the thumbnail for photoList[a_iIndex], parents it, places it at its slot and appends
    /// it to m_rThumbnails. The rest of the class indexes by list position, so indices are expected
    /// to arrive in order, and m_iThumbnailCount is not changed here.
    /// </summary>
    public GameObject AddThumbnailToGallery( GameObject a_rThumbnailPrefab, int a_iIndex )
    {
        GameObject rNewThumb = Instantiate( a_rThumbnailPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        UniflowThumbnail rUniflowThumb = rNewThumb.GetComponent<UniflowThumbnail>();
        // A prefab without the component gets one added at runtime.
        if  ( rUniflowThumb == null )
        {
            rUniflowThumb = rNewThumb.AddComponent<UniflowThumbnail>();
        }
        
        rNewThumb.transform.parent = m_rCachedTransform;
        // Only x is stretched; a ratio of 1.5 on a prefab scale of (1,1,1) gives (1.5,1,1).
        Vector3 f3Scaling = new Vector3( m_fThumbnailRatio, 1.0f, 1.0f );
        rNewThumb.transform.localScale = Vector3.Scale( f3Scaling, a_rThumbnailPrefab.transform.localScale );
        rNewThumb.transform.localPosition = ThumbnailLocalPositionFromIndex( a_iIndex );
        rNewThumb.transform.localRotation = a_rThumbnailPrefab.transform.rotation;
        
        // A separate clone per thumbnail, so that setting its texture leaves the shared material
        // untouched; it goes to Init, while the renderer's own material gets the same photo.
        Material rMaterial = Instantiate( ms_oZoomedThumbnailMaterial ) as Material;
        rMaterial.mainTexture = photoList[ a_iIndex ];
        rNewThumb.renderer.material.mainTexture = photoList[ a_iIndex ];
        
        rUniflowThumb.Init( this, a_iIndex, rMaterial );
        m_rThumbnails.Add( rUniflowThumb );
        // Keeps a new thumbnail hidden when the gallery itself is disabled or inactive.
        if  ( !enabled || !gameObject.active )
        {
            rNewThumb.SetActiveRecursively( false );
        }
        return rNewThumb;
    }
    
    
    /// <summary>
    /// Flips the inclusive range [start, end] to one side and deselects it; when start &gt; end
    /// nothing happens. The force flag goes straight to Flip: Start and zoom-out pass true,
    /// UpdateGallery passes false.
    /// </summary>
    void UpdateUnselectedThumbnails( int a_iStartIndex, int a_iEndIndex,
                                     UniflowThumbnail.EThumbnailFlippingAnimation a_eThumbnailAnimation,
                                     bool a_bForceEndOfAnimation )
    {
        UniflowThumbnail rUniflowThumb;
        for  ( int iIter=a_iStartIndex; iIter <= a_iEndIndex; ++iIter )
        {
            rUniflowThumb = m_rThumbnails[iIter];
            rUniflowThumb.Flip( a_eThumbnailAnimation, a_bForceEndOfAnimation );
            rUniflowThumb.selected = false;
        }
    }
    
    /// <summary>
    /// Counterpart for the single selected thumbnail: the centred pose and the selected flag.
    /// </summary>
    void UpdateSelectedThumb( int a_iThumbIndex, bool a_bForceEndOfAnimation )
    {
        UniflowThumbnail rUniflowThumb = m_rThumbnails[a_iThumbIndex];
        rUniflowThumb.Flip( UniflowThumbnail.EThumbnailFlippingAnimation.Centered, a_bForceEndOfAnimation );
        rUniflowThumb.selected = true;
    }
    
    
    /// <summary>
    /// Returns how far, in world units along the gallery's right axis, the input moved the strip
    /// this frame. It returns 0 when there is no input, when a ray misses the helper plane, or when
    /// the hit point is outside the band. m_bIsUserScrolling is reset on every call and is true
    /// only on an in-band frame after the threshold was passed.
    /// </summary>
    float ManageInputScrolling( Vector3 a_f3RawInputPosition, Vector3 a_f3RawInputMovement, bool a_bUserInput )
    {
        float fNewScrollingValue = 0.0f;
        m_bIsUserScrolling = false;

        // Scrolling with inputs
        if  ( a_bUserInput )
        {
            Camera rMainCamera = Camera.mainCamera;
            
            // Calculate world points from touch point
            Vector3 f3WorldPointFrom = a_f3RawInputPosition - a_f3RawInputMovement;
            Ray rRayFrom = rMainCamera.ScreenPointToRay( f3WorldPointFrom );
            Ray rRayTo = rMainCamera.ScreenPointToRay( a_f3RawInputPosition );
            
            // Calculate helper plane's normal to track the Thumbnail moving
            Vector3 f3CamRelativeGalleryPosition = m_rCachedTransform.position - rMainCamera.transform.position;
            // The first cross product is perpendicular to both the strip and the line of sight.
            // Crossing it with right again gives a normal in the plane of right and the line of
            // sight, so the helper plane contains the strip's axis and faces the camera as
            // squarely as it can.
            Vector3 f3PlaneNormal = Vector3.Cross( m_rCachedTransform.right, f3CamRelativeGalleryPosition );
            Vector3 f3TangentialPlaneNormal = Vector3.Cross( m_rCachedTransform.right, f3PlaneNormal );
            
            // Intersect rays with helper plane
            Plane rHelperPlane = new Plane( f3TangentialPlaneNormal.normalized, m_rCachedTransform.position );
            float fDistanceToPointFrom, fDistanceToPointTo;
            // Plane.Raycast fails for rays parallel to the plane or pointing away from it, and
            // then the frame produces no scroll.
            if  ( rHelperPlane.Raycast( rRayFrom, out fDistanceToPointFrom ) && rHelperPlane.Raycast( rRayTo, out fDistanceToPointTo ) )
            {
                // First input determines if the user scrolled enough to scroll and thus detect swipes
                // Otherwise let the UIEffect manage the transformation
                if  ( !m_bUserScrolledEnough )
                {
                    // Measured in screen pixels from the press point. The start index is rewritten
                    // on each frame until this first becomes true, so it ends up as the index at
                    // the moment the threshold was crossed.
                    m_bUserScrolledEnough = (Vector3.Distance( m_f3FirstInputPosition, a_f3RawInputPosition ) >= m_fScrollingThreshold);
                    m_iIndexScrollingStartedOn = m_iSelectedThumbnailIndex;
                }
                
                // Find intersection of helper plane with RayFrom and RayTo
                Vector3 f3PointFrom = rRayFrom.origin + rRayFrom.direction * fDistanceToPointFrom;
                Vector3 f3PointTo = rRayTo.origin + rRayTo.direction * fDistanceToPointTo;
                
                // Check whether touch is 'close' to the helper plane
                Vector3 f3HowFarAway = f3PointTo - m_rCachedTransform.position;
                // Drops the hit point onto the strip's line through the gallery; the distance to
                // that foot point is how far the pointer is from the strip.
                Vector3 f3WhereOnThePlane = m_rCachedTransform.position + Vector3.Project( f3HowFarAway, m_rCachedTransform.right );
                float fDistanceFromPlane = Vector3.Distance( f3WhereOnThePlane, f3PointTo );
                if  ( fDistanceFromPlane <= m_fPlaneColliderHalfSize )
                {
                    // Calculate scrolling value
                    Vector3 f3MoveOnThePlane = (f3PointTo - f3PointFrom);
                    // The component of the on-plane movement along world right; ScrollGallery adds
                    // it directly to m_fScrollingOffset.
                    fNewScrollingValue = Vector3.Dot( f3MoveOnThePlane, m_rCachedTransform.right );
                    // A value is still returned before the threshold is passed, but ScrollGallery
                    // ignores it while m_bIsUserScrolling is false.
                    m_bIsUserScrolling = m_bUserScrolledEnough;
                    
                    // Inertial Scrolling / Swipe
                    float fInputSpeed = a_f3RawInputMovement.magnitude / Time.deltaTime;
                    if  ( fInputSpeed >= m_fMinDistanceToSwipe )
                    {
                        m_bIsUserSwipePending = true;
                        // Stored per second so the swipe logic can turn it into either a distance
                        // or a duration.
                        m_fSwipeMovement = fNewScrollingValue / Time.deltaTime;
                    }
                    else if  ( fInputSpeed >= m_fSwipeLowPassFilter )
                    {
                        m_bIsUserSwipePending = false;
                    }
                }
            }
        }
        else
        {
            // On release, re-arms the threshold for the next press; m_bIsUserSwipePending is left
            // set so ScrollGallery can act on it.
            m_bUserScrolledEnough = false;
        }
        
        return fNewScrollingValue;
    }
    
    
    /// <summary>
    /// When scrolling is allowed, each frame has one of three outcomes. While dragging, the
    /// movement is added to the offset and the gallery moves directly. After a drag, or with a
    /// swipe pending, a target index is chosen and a recentering starts. Otherwise the running
    /// effect is left alone.
    /// </summary>
    public void ScrollGallery( float a_fScrollingMovement )
    {
        if  ( m_bCanScroll )
        {
            if  ( m_bIsUserScrolling )
            {
                if  ( m_rUIEffectRecentring.isPlaying )
                {
                    // A drag takes over from any recentering; stopping it resyncs the offset, so
                    // the drag continues from where the effect was.
                    StopRecentering();
                }
                m_fScrollingOffset += a_fScrollingMovement;
                
                // In zoom mode, we only scroll 'left to right'
                if  ( m_bZoomMode )
                {
                    // The clamp range is [offset of the last index, 0]; with 5 thumbnails and a
                    // pitch of 0.7 the offset stays in [-2.8, 0].
                    m_fScrollingOffset = Mathf.Clamp( m_fScrollingOffset, ThumbnailIndex2ScrollingOffset(m_iThumbnailCount-1), 0 );
                }
                
                Vector3 f3NextLocalPosition = CurrentGalleryLocalPosition();

                // Scroll the gallery (more precisely, its offset)
                Vector3 f3LocalPositionOffset = f3NextLocalPosition-m_f3BasePosition;
                m_rCachedTransform.localPosition = f3NextLocalPosition;
                // Then let the UIEffect manage the transformation
                m_rUIEffectRecentring.finalPositionOffset = f3LocalPositionOffset;
                m_bIsRecenteringPending = true;
            }
            else if  ( m_bIsRecenteringPending || m_bIsUserSwipePending )
            {
                int iNewSelectedIndex = m_iSelectedThumbnailIndex;
                if  ( m_bIsUserSwipePending )
                {
                    // In zoom mode a swipe moves at most one thumbnail.
                    if  ( m_bZoomMode )
                    {
                        // In zoom mode, just increment/decrement thumb index
                        
                        // Grant its duration to RecenteringEffect
                        float fRecenteringDuration = m_fRecenteringDuration;
                        float fCurrentScrollingValue = CurrentScrolling();
                        float fNewOffsettedScrolling = ThumbnailIndex2ScrollingOffset(iNewSelectedIndex)-fCurrentScrollingValue;
                        // Mathf.Sign returns 1 for 0, which is why the zero case is tested
                        // explicitly just below.
                        int iScrollingDirection = (int)Mathf.Sign(fNewOffsettedScrolling);
                        int iSwipeDirection = (int)Mathf.Sign(m_fSwipeMovement);
                        // iOffsettedScrolling==0 means current offsetted scrolling is consumed
                        // Else, offset in opposite direction of the swipe movement
                        if  ( fNewOffsettedScrolling == 0 || iScrollingDirection != iSwipeDirection )
                        {
                            // A positive swipe pushes the gallery toward positive offsets, which
                            // means lower indices, hence the subtraction.
                            iNewSelectedIndex -= iSwipeDirection;
                            iNewSelectedIndex = Mathf.Clamp(iNewSelectedIndex, 0, m_iThumbnailCount-1);
                            float fNewTargetedScrollingValue = ThumbnailIndex2ScrollingOffset(iNewSelectedIndex)-fCurrentScrollingValue;
                            
                            // Don't consider it as a swipe if the thumb doesn't move
                            if  ( fNewTargetedScrollingValue != 0.0f )
                            {
                                // The time the swipe speed needs to cover the remaining distance,
                                // capped at the normal duration; 0.7 units left at a swipe of 14
                                // units/s gives 0.05 s instead of 0.25 s.
                                float fNewRecenteringDuration = Mathf.Abs(fNewTargetedScrollingValue/m_fSwipeMovement);
                                fRecenteringDuration = Mathf.Min( fNewRecenteringDuration, fRecenteringDuration );
                            }
                        }
                        
                        StartRecentering( iNewSelectedIndex, fRecenteringDuration, gkInterpolate.EaseType.EaseOutSine );
                    }
                    else
                    {
                        // Else get next thumb index basing on the swipe movement
                        float fSwipeOffsetMovement = m_fSwipeMovement * m_fRecenteringDuration * m_fSwipeScrollingFactor;
                        float fNewOffsettedScrolling = CurrentScrolling() + fSwipeOffsetMovement;
                        iNewSelectedIndex = ScrollingOffset2ThumbnailIndex( fNewOffsettedScrolling );
                        StartRecentering( iNewSelectedIndex );
                    }
                    // A swipe is consumed once, whichever branch handled it.
                    m_bIsUserSwipePending = false;
                    m_fSwipeMovement = 0.0f;
                }
                else
                {
                    // Calculate next selected index
                    float fThumbnailWidth = m_fCachedScaledRightMagnitude*m_fThumbnailSpacing;
                    float fCurrentScrollingValue = CurrentScrolling();
                    float fNewOffsettedScrolling = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex)-fCurrentScrollingValue;
                    int iScrollingDirection = (int)Mathf.Sign(fNewOffsettedScrolling);
                    // Net number of thumbnails the selection has moved since the drag crossed the
                    // threshold; its sign is the overall drag direction.
                    int iContinuousScrollingCount = m_iSelectedThumbnailIndex-m_iIndexScrollingStartedOn;
                    int iContinuousScrollingDirection = (int)Mathf.Sign(iContinuousScrollingCount);
                    
                    // Minimum scrolling allowed to scroll to next index
                    if  ( fThumbnailWidth > m_fMaxScrollingThresholdToNextThumbnail )
                    {
                        fThumbnailWidth = m_fMaxScrollingThresholdToNextThumbnail;
                    }
                    fThumbnailWidth *= 0.5f;
                    
                    // If the thumb is not positioned on its destination (offsetted scrolling != 0)
                    // And we reach to halfway or further, scroll to next thumb
                    // Exception: force overpassing the thumb if the direction is reversed (we don't want to stay between two thumbs)
                    if  ( fNewOffsettedScrolling != 0 && Mathf.Abs(fNewOffsettedScrolling) >= fThumbnailWidth )
                    {
                        // Example: a pitch of 0.7 and a prefab width of 0.5 give a threshold of
                        // 0.25. Resting at -1.0 with index 1 selected leaves 0.3, direction +1, so
                        // a drag that started on index 1, or that has been moving toward higher
                        // indices, advances to index 2.
                        if  ( iContinuousScrollingCount == 0 || iScrollingDirection == iContinuousScrollingDirection )
                        {
                            iNewSelectedIndex += iScrollingDirection;
                            iNewSelectedIndex = Mathf.Clamp(iNewSelectedIndex, 0, m_iThumbnailCount-1);
                        }
                    }
                    
                    // Recenter
                    StartRecentering( iNewSelectedIndex );
                }                
            }
        }
    }


    /// <summary>
    /// Derives the selection only from the gallery's current transform, so it follows drags and
    /// recentering animations alike. When the nearest index changes, every thumbnail passed over is
    /// flipped, including the old one: going from 2 to 5 flips 2, 3 and 4 left, and going from 5 to
    /// 2 flips 3, 4 and 5 right.
    /// </summary>
    void UpdateGallery()
    {
        int iOldSelectedIndex = m_iSelectedThumbnailIndex;
        float fCurrentScrollingValue = CurrentScrolling();
        
        // Find index of closest thumb
        m_iSelectedThumbnailIndex = ScrollingOffset2ThumbnailIndex( fCurrentScrollingValue );

        // Update thumb images if necessary
        if  ( m_iSelectedThumbnailIndex != iOldSelectedIndex )
        {
            // Update new selected thumbnail
            UpdateSelectedThumb( m_iSelectedThumbnailIndex, false );
            
            // Update the thumbs in gallery
            if  ( iOldSelectedIndex < m_iSelectedThumbnailIndex )
            {
                UpdateUnselectedThumbnails( iOldSelectedIndex, m_iSelectedThumbnailIndex-1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, false );
            }
            else
            {
                UpdateUnselectedThumbnails( m_iSelectedThumbnailIndex+1, iOldSelectedIndex, UniflowThumbnail.EThumbnailFlippingAnimation.Right, false );
            }
            
            // Call user's delegate method
            if  ( m_dOnSelectedThumbUpdateHandler != null )
            {
                // Invoked only when the index changes; the old thumbnail has already been flipped
                // when it runs.
                m_dOnSelectedThumbUpdateHandler( this, m_rThumbnails[iOldSelectedIndex], m_rThumbnails[m_iSelectedThumbnailIndex] );
            }
        }
    }
    
    
    /// <summary>
    /// Toggles zoom on the selected thumbnail. It acts only when no drag is active or past its
    /// threshold, no recentering is playing, and ShouldZoom agrees. Zooming in only starts the
    /// thumbnail's animation, and PostZoomInSetup rebuilds the layout later. Zooming out restores
    /// the layout at once but leaves scrolling off until PostZoomOutSetup.
    /// </summary>
    public void SetupThumbnailZoom()
    {
        bool bShouldZoom=false;
        if  ( !m_bIsUserScrolling && !m_rUIEffectRecentring.isPlaying && !m_bUserScrolledEnough )
        {
            bShouldZoom = ShouldZoom();
        }
        
        if  ( bShouldZoom )
        {
            if  ( m_rUIEffectRecentring.isPlaying )
            {
                StopRecentering();
            }
            
            m_bIsUserSwipePending = false;
            
            UniflowThumbnail rThumbnail = m_rThumbnails[m_iSelectedThumbnailIndex];
            if  ( !m_bZoomMode )
            {
                m_bZoomMode = true;
                m_bCanScroll = false;
                
                UniflowZoomBackground rUniflowBackground = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
                rUniflowBackground.FadeIn();
                
                Camera rMainCamera = Camera.mainCamera;
                // Half extents of the thumbnail in gallery scale; x includes the ratio.
                float fThumbExtentY = m_rThumbnailPrefab.renderer.bounds.extents.y*m_rCachedTransform.localScale.y;
                float fThumbExtentX = m_rThumbnailPrefab.renderer.bounds.extents.x*m_fThumbnailRatio*m_rCachedTransform.localScale.x;
                float fCenterDistanceFromCamera;
                // Compares the camera aspect with ratio × scale.x to choose whether the width
                // extent or the height extent goes to the distance helper.
                if ( rMainCamera.aspect <= m_fThumbnailRatio*m_rCachedTransform.localScale.x )
                {
                    fCenterDistanceFromCamera = UniflowUtils.DistanceToCameraFromFrustumWidth( rMainCamera, fThumbExtentX );
                }
                else
                {
                    fCenterDistanceFromCamera = UniflowUtils.DistanceToCameraFromFrustumHeight( rMainCamera, fThumbExtentY );
                }
                // The zoom target lies straight ahead of the camera at that distance; its rotation
                // is the camera's, turned half a turn about the camera's up axis.
                m_f3ZoomModeWorldPosition = rMainCamera.transform.position + rMainCamera.transform.forward*fCenterDistanceFromCamera;
                m_oZoomModeWorldRotation = Quaternion.AngleAxis( 180.0f, rMainCamera.transform.up ) * rMainCamera.transform.rotation;
                rThumbnail.ZoomIn( m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation );
                
                // Call user's delegate method
                if  ( m_dOnThumbZoomInEffectStartHandler != null )
                {
                    m_dOnThumbZoomInEffectStartHandler( this, rThumbnail );
                }
            }
            else
            {
                // The spacing and base are restored first, because the offset and
                // ThumbnailLocalPositionFromIndex below depend on them.
                m_bZoomMode = false;
                m_bCanScroll = false;
                m_f3BasePosition = m_f3SavedLocalBasePosition;
                m_fThumbnailSpacing = m_fSavedThumbnailSpacing;
                m_fScrollingOffset = ThumbnailIndex2ScrollingOffset( m_iSelectedThumbnailIndex );
                
                UniflowZoomBackground rUniflowBackground = m_rGalleryBackground.GetComponent<UniflowZoomBackground>();
                rUniflowBackground.FadeOut();
                for  ( int iIter=0; iIter < m_iThumbnailCount; ++iIter )
                {
                    UniflowThumbnail rUniflowThumb = m_rThumbnails[iIter];
                    rUniflowThumb.Replace( ThumbnailLocalPositionFromIndex(iIter) );
                    rUniflowThumb.isZoomed = false;
                }
                UpdateUnselectedThumbnails( 0, m_iSelectedThumbnailIndex-1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, true );
                UpdateUnselectedThumbnails( m_iSelectedThumbnailIndex+1, m_iThumbnailCount-1, UniflowThumbnail.EThumbnailFlippingAnimation.Right, true );
                UpdateSelectedThumb( m_iSelectedThumbnailIndex, true );
                // The rotation saved by PostZoomInSetup comes back before the position is
                // recomputed, since localRight depends on it.
                m_rCachedTransform.localRotation = m_oSavedLocalRotation;
                m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
                // Reseeds the recentering effect with the restored pose and offset, so its next
                // run starts from the rebuilt layout.
                m_rUIEffectRecentring.startPosition = m_f3BasePosition;
                m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
                m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset*localRight;
                
                // The zoomed thumbnail moves from the stored zoom pose back into the rebuilt
                // strip.
                rThumbnail.ZoomOut( m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation );
                
                // Call user's delegate method
                if  ( m_dOnThumbZoomOutEffectStartHandler != null )
                {
                    m_dOnThumbZoomOutEffectStartHandler( this, rThumbnail );
                }
            }
        }
    }
    
    
    /// <summary>
    /// Rebuilds the strip around the zoomed thumbnail. It moves and turns the gallery so the
    /// selected slot coincides with the zoom pose, widens the spacing so the neighbours start at
    /// the view's edge, and re-enables scrolling. Does nothing unless zoom mode is on.
    /// </summary>
    public void PostZoomInSetup()
    {
        if  ( m_bZoomMode )
        {
            Camera rMainCamera = Camera.mainCamera;
            
            UniflowThumbnail rThumbnail = m_rThumbnails[m_iSelectedThumbnailIndex];
            Transform rThumbTransform = rThumbnail.transform;

            // Detached so that moving and rotating the gallery below does not pull the zoomed
            // thumbnail off its zoom pose.
            rThumbTransform.parent = null;
            m_f3SavedLocalBasePosition = m_f3BasePosition;
            m_oSavedLocalRotation = m_rCachedTransform.localRotation;
            
            // Set new gallery's local position
            Vector3 f3BasePositionTransform = m_f3ZoomModeWorldPosition - ThumbnailWorldPositionFromIndex(m_iSelectedThumbnailIndex);
            if  ( m_rCachedTransform.parent != null )
            {
                m_f3BasePosition += m_rCachedTransform.parent.InverseTransformDirection(f3BasePositionTransform);
            }
            else
            {
                m_f3BasePosition += f3BasePositionTransform;
            }
            // While detached, the thumbnail's local rotation equals its world rotation; the
            // gallery takes that rotation, turned half a turn about the thumbnail's up axis.
            m_rCachedTransform.localRotation = Quaternion.AngleAxis( 180.0f, rThumbTransform.up ) * rThumbTransform.localRotation;
            m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
            
            // Avoid partial camera viewing: make all thumbnail entirely visible
            rThumbTransform.parent = m_rCachedTransform;
            m_fSavedThumbnailSpacing = m_fThumbnailSpacing;
            if  ( rMainCamera.aspect <= m_fThumbnailRatio*m_rCachedTransform.localScale.x )
            {
                // Width-limited case: the spacing equals the thumbnail's full width in gallery
                // units, so the neighbours sit edge to edge with it.
                float fWidthAfterFOV = m_rThumbnailPrefab.renderer.bounds.extents.x*m_fThumbnailRatio;
                m_fThumbnailSpacing = 2.0f * fWidthAfterFOV;
            }
            else
            {
                // Height-limited case: tan(half horizontal FOV) × distance is half the visible
                // width where the thumbnail fills the height. Doubled and divided by |scale.x|, it
                // becomes a spacing in gallery units.
                float vHalfVFOVTan = Mathf.Tan( UniflowUtils.HorizontalFOV(rMainCamera)*0.5f );
                float fHeightAfterFOV = m_rThumbnailPrefab.renderer.bounds.extents.y*m_rCachedTransform.localScale.y;
                float fLength = UniflowUtils.DistanceToCameraFromFrustumHeight( rMainCamera, fHeightAfterFOV );
                m_fThumbnailSpacing = 2.0f * (vHalfVFOVTan*fLength/m_fCachedScaledRightMagnitude);
            }

            m_fScrollingOffset = ThumbnailIndex2ScrollingOffset( m_iSelectedThumbnailIndex );
            for  ( int iIter=0; iIter < m_iThumbnailCount; ++iIter )
            {
                UniflowThumbnail rUniflowThumb = m_rThumbnails[iIter];
                // All thumbnails switch to the zoom pose and move to the new spacing.
                rUniflowThumb.Flip( UniflowThumbnail.EThumbnailFlippingAnimation.Zoom, true );
                rUniflowThumb.Replace( ThumbnailLocalPositionFromIndex(iIter) );
                rUniflowThumb.isZoomed = true;
            }
            m_bCanScroll = true;
            m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();

            m_rUIEffectRecentring.startPosition = m_f3BasePosition;
            m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
            m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset*localRight;
            
            // Call user's delegate method
            if  ( m_dOnThumbZoomInEffectEndHandler != null )
            {
                m_dOnThumbZoomInEffectEndHandler( this, rThumbnail );
            }
        }
    }
    
    
    /// <summary>
    /// Second half of the zoom-out handshake: it re-enables the scrolling that SetupThumbnailZoom
    /// turned off, then notifies handlers.
    /// </summary>
    public void PostZoomOutSetup()
    {
        m_bCanScroll = true;
        
        // Call user's delegate method
        if  ( m_dOnThumbZoomOutEffectEndHandler != null )
        {
            m_dOnThumbZoomOutEffectEndHandler( this, m_rThumbnails[m_iSelectedThumbnailIndex] );
        }
    }
    
    
    /// <summary>
    /// Sets the background's local position and scale from the strip layout: centred halfway to the
    /// last thumbnail, 0.1 further in z, and scaled in x by ratio × count. With 5 thumbnails at
    /// spacing 0.35, the last one is at x 1.4, so the centre is at x 0.7.
    /// </summary>
    void ToggleGalleryBackground( bool a_bEnable )
    {        
        if  ( a_bEnable )
        {
            // The background covers all the thumbnails, its extremities overlapps (or not) the edges
            Vector3 f3LastPosition = ThumbnailLocalPositionFromIndex( m_iThumbnailCount-1 );
            Vector3 f3CenteringPosition = f3LastPosition*0.5f;
            // It is put a little farther from thumbnails as not to be seen
            f3CenteringPosition.z += 0.1f;
            
            Vector3 f3GalleryLocalScale = Vector3.one;
            f3GalleryLocalScale.x = m_fThumbnailRatio*m_iThumbnailCount;
            
            m_rGalleryBackground.transform.localPosition = f3CenteringPosition;
            m_rGalleryBackground.transform.localScale = f3GalleryLocalScale;
            m_rGalleryBackground.active = true;
        }
        else
        {
            m_rGalleryBackground.active = false;
        }
    }
    
    
    /// <summary>
    /// Without click handlers the answer is zoomThumbnailOnClick. With handlers that flag is
    /// ignored: each handler is invoked, even after one returns false, and the zoom goes ahead only
    /// if all return true.
    /// </summary>
    bool ShouldZoom()
    {
        bool bShouldZoom=zoomThumbnailOnClick;
        if  ( m_dOnThumbClickEventHandler != null )
        {
            bShouldZoom = true;
            UniflowThumbnail rUniflowThumb = m_rThumbnails[m_iSelectedThumbnailIndex];
            foreach ( OnThumbnailClickEvent rDelegateInvocation in m_dOnThumbClickEventHandler.GetInvocationList() )
            {
                bool bDelegateResult = rDelegateInvocation( this, rUniflowThumb );
                bShouldZoom = bShouldZoom && bDelegateResult;
            }
        }
        return bShouldZoom;
    }

    
    /// <summary>
    /// Default recentering: the normal duration with EaseOutCirc easing.
    /// </summary>
    void StartRecentering( int a_iThumbnailIndex )
    {
        StartRecentering( a_iThumbnailIndex, m_fRecenteringDuration, gkInterpolate.EaseType.EaseOutCirc );
    }

    /// <summary>
    /// Animates the gallery from where it is to the offset of a_iThumbnailIndex, unless a
    /// recentering handler vetoes it. The target is not written to m_fScrollingOffset here; the
    /// offset is resynced from the transform when the effect ends or is stopped. The pending flag
    /// is cleared even on a veto, so a vetoed snap is not retried next frame.
    /// </summary>
    void StartRecentering( int a_iThumbnailIndex, float a_fRecenteringDuration, gkInterpolate.EaseType a_eEasing )
    {
        if  ( ShouldRecenter( a_iThumbnailIndex ) )
        {
            if ( m_rUIEffectRecentring.isPlaying )
            {
                // If an effect is mid-run, the stored offset is stale, so the real position is
                // taken first.
                m_fScrollingOffset = CurrentScrolling();
            }
            float fNewScrollingOffset = ThumbnailIndex2ScrollingOffset(a_iThumbnailIndex);
            m_rUIEffectRecentring.Pause();
            m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;
            // Make sure effect start value is the real current position
            m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset*localRight;
            m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;
            m_rUIEffectRecentring.finalPositionOffset = fNewScrollingOffset*localRight;
            m_rUIEffectRecentring.duration = a_fRecenteringDuration;
            m_rUIEffectRecentring.easing = a_eEasing;
            m_rUIEffectRecentring.Restart();
            
            // Call user's delegate method
            if  ( m_dOnRecenteringEffectStartHandler != null )
            {
                // The source is the thumbnail currently nearest the gallery, not necessarily the
                // one the drag started on.
                m_dOnRecenteringEffectStartHandler( this, m_rThumbnails[m_iSelectedThumbnailIndex], m_rThumbnails[a_iThumbnailIndex] );
            }
        }
        m_bIsRecenteringPending = false;
    }
    
    /// <summary>
    /// Freezes the effect where it is, makes that position the new offset, and reports it to the
    /// end handler like a normal end.
    /// </summary>
    void StopRecentering()
    {
        m_fScrollingOffset = CurrentScrolling();
        m_rUIEffectRecentring.Pause();
        m_bIsRecenteringPending = false;
        
        // Call user's delegate method
        if  ( m_dOnRecenteringEffectEndHandler != null )
        {
            m_dOnRecenteringEffectEndHandler( this, m_rThumbnails[m_iSelectedThumbnailIndex] );
        }
    }
    
    /// <summary>
    /// Bound in Awake to the effect's end event; the direction flag is ignored.
    /// </summary>
    void EndOfRecenteringEffect( bool a_bEffectPlayedForward )
    {
        m_bIsRecenteringPending = false;
        m_fScrollingOffset = CurrentScrolling();
        
        // Call user's delegate method
        if  ( m_dOnRecenteringEffectEndHandler != null )
        {
            m_dOnRecenteringEffectEndHandler( this, m_rThumbnails[m_iSelectedThumbnailIndex] );
        }
    }
    
    
    /// <summary>
    /// Every recentering handler is invoked, even after a false, and the result is their AND; with
    /// none attached the answer is true.
    /// </summary>
    bool ShouldRecenter( int a_iThumbnailIndex )
    {
        bool bShouldRecenter = true;
        if  ( m_dOnRecenteringEventHandler != null )
        {
            UniflowThumbnail rUniflowFromThumb = m_rThumbnails[m_iSelectedThumbnailIndex];
            UniflowThumbnail rUniflowToThumb = m_rThumbnails[a_iThumbnailIndex];
            foreach ( OnRecenteringEvent rDelegateInvocation in m_dOnRecenteringEventHandler.GetInvocationList() )
            {
                bool bDelegateResult = rDelegateInvocation( this, rUniflowFromThumb, rUniflowToThumb );
                bShouldRecenter = bShouldRecenter && bDelegateResult;
            }
        }
        return bShouldRecenter;
    }
    
    
    /// <summary>
    /// Fractional position along the strip; offset -1.05 with a pitch of 0.7 gives 1.5, halfway
    /// between thumbnails 1 and 2.
    /// </summary>
    float CurrentThumbnailFloatIndex()
    {
        float fCurrentScrollingValue = CurrentScrolling();
        float fPitch = -m_fThumbnailSpacing*m_fCachedScaledRightMagnitude;
        return fCurrentScrollingValue/fPitch;
    }
    
    /// <summary>
    /// Unscaled slot of a thumbnail in gallery space; index 3 with spacing 0.35 is (1.05, 0, 0).
    /// </summary>
    Vector3 ThumbnailLocalPositionFromIndex( int a_iThumbnailIndex )
    {
        return a_iThumbnailIndex*m_fThumbnailSpacing*Vector3.right;
    }
    
    Vector3 ThumbnailWorldPositionFromIndex( int a_iThumbnailIndex )
    {
        Vector3 f3LocalPosition = ThumbnailLocalPositionFromIndex( a_iThumbnailIndex );
        // Uses the full local-to-world matrix, so the gallery's scale, rotation and parents all
        // apply.
        return m_rCachedTransform.localToWorldMatrix.MultiplyPoint(f3LocalPosition);
    }
    
    Vector3 CurrentGalleryLocalPosition()
    {
        return m_f3BasePosition + m_fScrollingOffset*localRight;
    }
    
    /// <summary>
    /// Rounds to the nearest thumbnail: shifting by half a pitch before flooring makes the change
    /// happen midway between slots. With a pitch of 0.7, -1.0 gives floor(1.93) = 1 and -1.1 gives
    /// floor(2.07) = 2. Zero or positive offsets map to 0, and the result is clamped to the last
    /// index.
    /// </summary>
    int ScrollingOffset2ThumbnailIndex( float a_fScrollingOffset )
    {
        if  ( a_fScrollingOffset < 0.0f )
        {
            float fPitch = -m_fThumbnailSpacing*m_fCachedScaledRightMagnitude;
            float fAugmentedOffset = a_fScrollingOffset + fPitch*0.5f;
            return Mathf.Clamp( Mathf.FloorToInt(fAugmentedOffset/fPitch), 0, m_iThumbnailCount-1 );
        }
        return 0;
    }
    
    /// <summary>
    /// Exact slot offset for an index; index 3 with spacing 0.35 and |scale.x| 2 gives -2.1.
    /// </summary>
    float ThumbnailIndex2ScrollingOffset( int a_iThumbnailIndex )
    {
        return -a_iThumbnailIndex*m_fThumbnailSpacing*m_fCachedScaledRightMagnitude;
    }
    
    /// <summary>
    /// Reads the offset back from the transform instead of m_fScrollingOffset, so it includes
    /// motion applied by the recentering effect. It is clamped at 0, so positions before the first
    /// thumbnail read as 0.
    /// </summary>
    float CurrentScrolling()
    {
        Vector3 f3LocalPosition = m_rCachedTransform.localPosition - m_f3BasePosition;
        return Mathf.Clamp( Vector3.Dot( localRight, f3LocalPosition), float.NegativeInfinity, 0 );
    }
    
    void OnDrawGizmos()
    {
        Camera rMainCamera = Camera.mainCamera;
        
        // Draws a green line to show the sensitive zone of the gallery
        Vector3 f3CenterPosition = transform.position;
        Vector3 f3GalleryRight = transform.right;
        
        // Calculate Plane normal supposed to be the gallery normal (camera position - gallery position)
        Vector3 f3CamRelativeGalleryPosition = f3CenterPosition - rMainCamera.transform.position;
        // Find nearest point on the thumb line from camera's point of view
        Vector3 f3PointOnTheLine = f3CenterPosition + Vector3.Project(-f3CamRelativeGalleryPosition, f3GalleryRight);
        
        // Get the plane normal
        Vector3 f3PlaneNormal = Vector3.Cross( f3GalleryRight, f3CamRelativeGalleryPosition );
        f3PlaneNormal = f3PlaneNormal.normalized;
        
        // The band is offset along right × (gallery − camera), the same first normal that
        // ManageInputScrolling computes.
        Vector3 f3MaxPoint = f3PointOnTheLine + m_fPlaneColliderHalfSize*f3PlaneNormal;
        Vector3 f3MinPoint = f3PointOnTheLine - m_fPlaneColliderHalfSize*f3PlaneNormal;
        
        Gizmos.color = Color.green;
        Gizmos.DrawLine( f3MinPoint-5.0f*f3GalleryRight, f3MinPoint+5.0f*f3GalleryRight );
        Gizmos.DrawLine( f3MaxPoint-5.0f*f3GalleryRight, f3MaxPoint+5.0f*f3GalleryRight );
        
        // Draws a red box to show the thumb ratio
        Vector3 f3Scaling = transform.localScale;
        f3Scaling.x *= m_fThumbnailRatio;
        f3Scaling.y *= 1.0f;
        f3Scaling.z *= 0.1f;
        
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube( Vector3.zero, f3Scaling );
    }
}
