/*
 * Init records the current local pose as the rest, so the target is startPosition +
 * finalPositionOffset; Restart then plays from wherever the transform is now. Update adds each
 * frame's delta, Apply eases the fraction, and on reaching duration playback stops and
 * effectEndedDelegate gets true. Pause only stops the clock, and setting time shows one clamped
 * moment without playing.
 */
using UnityEngine;

// Moves its transform, in local coordinates, from where it stands to startPosition + finalPositionOffset
// (and its rotation to startRotation) over duration
public class UIEffectTransformRelativeCoords : MonoBehaviour
{
    public delegate void EffectEnded(bool a_bPlayedForward);

    public EffectEnded effectEndedDelegate;
    public Vector3 startPosition;
    public Quaternion startRotation;
    public Vector3 finalPositionOffset;
    public float duration;
    public gkInterpolate.EaseType easing;

    bool m_bIsPlaying;
    float m_fTime;
    Vector3 m_f3FromPosition;
    Quaternion m_oFromRotation;

    public bool isPlaying
    {
        get{ return m_bIsPlaying; }
    }

    public float time
    {
        get{ return m_fTime; }
        set
        {
            // Out-of-range values are clamped: with duration 0.5, setting 2 gives 0.5, the end
            // pose.
            m_fTime = Mathf.Clamp( value, 0.0f, duration );
            Apply();
        }
    }

    public void Init()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        m_f3FromPosition = startPosition;
        m_oFromRotation = startRotation;
    }

    public void Pause()
    {
        m_bIsPlaying = false;
    }

    public void Restart()
    {
        m_f3FromPosition = transform.localPosition;
        m_oFromRotation = transform.localRotation;
        m_fTime = 0.0f;
        m_bIsPlaying = true;
    }

    void Update()
    {
        if  ( m_bIsPlaying )
        {
            m_fTime = Mathf.Min( m_fTime + Time.deltaTime, duration );
            Apply();
            if  ( m_fTime >= duration )
            {
                m_bIsPlaying = false;
                if  ( effectEndedDelegate != null )
                {
                    effectEndedDelegate( true );
                }
            }
        }
    }

    void Apply()
    {
        // A zero duration skips the division and shows the end pose at once.
        float fProgress = duration > 0.0f ? gkInterpolate.Ease( easing, m_fTime/duration ) : 1.0f;
        transform.localPosition = Vector3.Lerp( m_f3FromPosition, startPosition + finalPositionOffset, fProgress );
        // Rotation goes back to startRotation; the offset applies to position only.
        transform.localRotation = Quaternion.Slerp( m_oFromRotation, startRotation, fProgress );
    }
}
