/*
 * Each thumbnail works for the gallery it gets in Init. Flip picks one of the gallery's offset
 * poses and moves there from the resting pose recorded in Init; ZoomIn moves it in world space to
 * a given pose; ZoomOut jumps it to a given world pose and moves it back, in local space, to the
 * local pose it had before the jump. MoveTo stores one move at a time, which Update advances
 * through Step; when a zoom move ends, Step calls the gallery's PostZoomInSetup or
 * PostZoomOutSetup. A click reaches the gallery only while selected is true.
 */
using UnityEngine;

// A thumbnail of the gallery: flips into the gallery's left, centered or right pose, zooms in front of the camera
public class UniflowThumbnail : MonoBehaviour
{
    public enum EThumbnailFlippingAnimation
    {
        Left = 0,
        Right,
        Centered,
        Zoom
    };

    public bool selected;
    public bool isZoomed;

    UniflowGallery m_rGallery;
    Material m_rZoomMaterial;
    Material m_rThumbnailMaterial;

    Vector3 m_f3RestingLocalPosition;
    Quaternion m_oRestingLocalRotation;
    Vector3 m_f3RestingLocalScale;
    /// <summary>
    /// Starts as Zoom, which FlippingPose maps to no offset.
    /// </summary>
    EThumbnailFlippingAnimation m_eAnimation = EThumbnailFlippingAnimation.Zoom;

    // Current move: from a pose to a pose over a duration, in local or world coordinates
    bool m_bMoving;
    bool m_bWorldSpace;
    float m_fTime;
    float m_fDuration;
    Vector3 m_f3FromPosition, m_f3ToPosition, m_f3FromScale, m_f3ToScale;
    Quaternion m_oFromRotation, m_oToRotation;
    /// <summary>
    /// Mark which zoom the current move belongs to, so Step knows which gallery callback to make
    /// when it ends.
    /// </summary>
    bool m_bZoomingIn, m_bZoomingOut;

    public void Init( UniflowGallery a_rGallery, int a_iIndex, Material a_rMaterial )
    {
        m_rGallery = a_rGallery;
        m_rZoomMaterial = a_rMaterial;
        // Kept so the thumbnail's own material can be put back after a zoom-out.
        m_rThumbnailMaterial = renderer.material;
        // The resting pose is the base that every Flip offsets from; Replace can move its position
        // later.
        m_f3RestingLocalPosition = transform.localPosition;
        m_oRestingLocalRotation = transform.localRotation;
        m_f3RestingLocalScale = transform.localScale;
    }

    public void Flip( EThumbnailFlippingAnimation a_eAnimation, bool a_bForceEnd )
    {
        // While zoomed, any requested flip becomes Zoom, which has no offset, so the thumbnail
        // heads for its resting pose.
        m_eAnimation = isZoomed ? EThumbnailFlippingAnimation.Zoom : a_eAnimation;
        // Zoomed thumbnails show the zoom material
        renderer.material = m_eAnimation == EThumbnailFlippingAnimation.Zoom ? m_rZoomMaterial : m_rThumbnailMaterial;
        Vector3 f3Position, f3Rotation;
        float fScale;
        FlippingPose( m_eAnimation, out f3Position, out f3Rotation, out fScale );
        // Offsets add to the resting position, compose after the resting rotation and scale by 1 +
        // fScale: a leftFlippingScale of 0.2 on a resting scale of 1 gives 1.2. a_bForceEnd gives
        // a zero duration, so the pose is reached within this call.
        MoveTo( false, m_f3RestingLocalPosition + f3Position, m_oRestingLocalRotation * Quaternion.Euler(f3Rotation),
                m_f3RestingLocalScale * (1.0f + fScale), a_bForceEnd ? 0.0f : m_rGallery.flippingDuration );
    }

    void FlippingPose( EThumbnailFlippingAnimation a_eAnimation, out Vector3 a_f3Position, out Vector3 a_f3Rotation, out float a_fScale )
    {
        switch(a_eAnimation)
        {
        case EThumbnailFlippingAnimation.Left:
            a_f3Position = m_rGallery.leftFlippingPosition;
            a_f3Rotation = m_rGallery.leftFlippingRotation;
            a_fScale = m_rGallery.leftFlippingScale;
            break;
        case EThumbnailFlippingAnimation.Right:
            a_f3Position = m_rGallery.rightFlippingPosition;
            a_f3Rotation = m_rGallery.rightFlippingRotation;
            a_fScale = m_rGallery.rightFlippingScale;
            break;
        case EThumbnailFlippingAnimation.Centered:
            a_f3Position = m_rGallery.centeredFlippingPosition;
            a_f3Rotation = m_rGallery.centeredFlippingRotation;
            a_fScale = m_rGallery.centeredFlippingScale;
            break;
        // Zoom, like any other value, gives no offset.
        default:
            a_f3Position = Vector3.zero;
            a_f3Rotation = Vector3.zero;
            a_fScale = 0.0f;
            break;
        }
    }

    // Sets the resting local position; the thumbnail keeps its flipping pose around it
    public void Replace( Vector3 a_f3LocalPosition )
    {
        m_f3RestingLocalPosition = a_f3LocalPosition;
        // During a move the new rest waits for the next Flip; otherwise the current pose is put
        // back around it at once.
        if  ( !m_bMoving )
        {
            Flip( m_eAnimation, true );
        }
    }

    public void ZoomIn( Vector3 a_f3WorldPosition, Quaternion a_oWorldRotation )
    {
        renderer.material = m_rZoomMaterial;
        m_bZoomingIn = true;
        // The target is in world space; scale stays as it is, so only position and rotation move.
        MoveTo( true, a_f3WorldPosition, a_oWorldRotation, transform.localScale, m_rGallery.zoomingDuration );
    }

    public void ZoomOut( Vector3 a_f3WorldPosition, Quaternion a_oWorldRotation )
    {
        // The local pose is read before the jump to the world pose, so the move returns exactly to
        // where the thumbnail sat; scale stays.
        Vector3 f3LocalPosition = transform.localPosition;
        Quaternion oLocalRotation = transform.localRotation;
        transform.position = a_f3WorldPosition;
        transform.rotation = a_oWorldRotation;
        renderer.material = m_rZoomMaterial;
        m_bZoomingOut = true;
        MoveTo( false, f3LocalPosition, oLocalRotation, transform.localScale, m_rGallery.zoomingDuration );
    }

    void MoveTo( bool a_bWorldSpace, Vector3 a_f3Position, Quaternion a_oRotation, Vector3 a_f3Scale, float a_fDuration )
    {
        m_bWorldSpace = a_bWorldSpace;
        // Start values are read in the same space as the target, so world and local moves each
        // interpolate in one space.
        m_f3FromPosition = a_bWorldSpace ? transform.position : transform.localPosition;
        m_oFromRotation = a_bWorldSpace ? transform.rotation : transform.localRotation;
        m_f3FromScale = transform.localScale;
        m_f3ToPosition = a_f3Position;
        m_oToRotation = a_oRotation;
        m_f3ToScale = a_f3Scale;
        m_fTime = 0.0f;
        m_fDuration = a_fDuration;
        m_bMoving = true;
        // A zero or negative duration ends in this call, since Step(0) sees progress 1.
        if  ( a_fDuration <= 0.0f )
        {
            Step( 0.0f );
        }
    }

    void Update()
    {
        if  ( m_bMoving )
        {
            Step( Time.deltaTime );
        }
    }

    void Step( float a_fDeltaTime )
    {
        m_fTime += a_fDeltaTime;
        // Linear progress from 0 to 1: with a duration of 0.4, after 0.1 s it is 0.25.
        float fProgress = m_fDuration > 0.0f ? Mathf.Clamp01( m_fTime/m_fDuration ) : 1.0f;
        Vector3 f3Position = Vector3.Lerp( m_f3FromPosition, m_f3ToPosition, fProgress );
        Quaternion oRotation = Quaternion.Slerp( m_oFromRotation, m_oToRotation, fProgress );
        if  ( m_bWorldSpace )
        {
            transform.position = f3Position;
            transform.rotation = oRotation;
        }
        else
        {
            transform.localPosition = f3Position;
            transform.localRotation = oRotation;
        }
        // Scale is always local, whatever space the move uses.
        transform.localScale = Vector3.Lerp( m_f3FromScale, m_f3ToScale, fProgress );

        // The flags are cleared before the gallery callbacks run, so a move that a callback starts
        // is not cancelled when Step returns.
        if  ( fProgress >= 1.0f )
        {
            m_bMoving = false;
            if  ( m_bZoomingIn )
            {
                m_bZoomingIn = false;
                m_rGallery.PostZoomInSetup();
            }
            else if  ( m_bZoomingOut )
            {
                m_bZoomingOut = false;
                // Zoom-out ends on the thumbnail material; zoom-in keeps the zoom material.
                renderer.material = m_rThumbnailMaterial;
                m_rGallery.PostZoomOutSetup();
            }
        }
    }

    void OnMouseUpAsButton()
    {
        // Clicks on a thumbnail that is not selected do nothing.
        if  ( selected )
        {
            m_rGallery.SetupThumbnailZoom();
        }
    }
}
