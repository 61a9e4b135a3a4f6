/*
 * Init must run before the first Update, which divides by the gallery's zoomingDuration. Alpha
 * moves linearly by deltaTime/zoomingDuration each frame, so a full fade takes about
 * zoomingDuration seconds, and FadeIn always restarts from fully transparent.
 */
using UnityEngine;

// Background shown behind a zoomed thumbnail: fades in, or fades out and hides, over the gallery's zooming duration
public class UniflowZoomBackground : MonoBehaviour
{
    UniflowGallery m_rGallery;
    float m_fTargetAlpha;

    public void Init( UniflowGallery a_rGallery )
    {
        m_rGallery = a_rGallery;
    }

    public void FadeIn()
    {
        gameObject.active = true;
        SetAlpha( 0.0f );
        m_fTargetAlpha = 1.0f;
    }

    public void FadeOut()
    {
        m_fTargetAlpha = 0.0f;
    }

    void Update()
    {
        Color oColor = renderer.material.color;
        SetAlpha( Mathf.MoveTowards( oColor.a, m_fTargetAlpha, Time.deltaTime/m_rGallery.zoomingDuration ) );
        // An exact comparison works because MoveTowards lands on its target once within one step.
        if  ( m_fTargetAlpha == 0.0f && renderer.material.color.a == 0.0f )
        {
            gameObject.active = false;
        }
    }

    void SetAlpha( float a_fAlpha )
    {
        Color oColor = renderer.material.color;
        oColor.a = a_fAlpha;
        renderer.material.color = oColor;
    }
}
