/*
 * Both curves rise fast, then flatten: at 0.5, EaseOutSine gives about 0.71 and EaseOutCirc about
 * 0.87.
 */
using UnityEngine;

public class gkInterpolate
{
    public enum EaseType
    {
        EaseOutSine = 0,
        EaseOutCirc
    };

    // Eased progress (0 to 1) of a linear progress a_fTime (0 to 1)
    public static float Ease( EaseType a_eEasing, float a_fTime )
    {
        a_fTime = Mathf.Clamp01( a_fTime );
        switch(a_eEasing)
        {
        case EaseType.EaseOutSine:
            return Mathf.Sin( a_fTime*Mathf.PI*0.5f );
        // Any value other than EaseOutSine takes the circular curve.
        default:
            return Mathf.Sqrt( 1.0f - (a_fTime-1.0f)*(a_fTime-1.0f) );
        }
    }
}
