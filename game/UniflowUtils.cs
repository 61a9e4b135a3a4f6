using UnityEngine;

public static class UniflowUtils
{
    // Distance from the camera at which its frustum is 2*a_fHalfWidth wide
    public static float DistanceToCameraFromFrustumWidth( Camera a_rCamera, float a_fHalfWidth )
    {
        // d = halfWidth / tan(hfov / 2). With a 90 degree horizontal view and halfWidth 5, d = 5.
        return a_fHalfWidth / Mathf.Tan( HorizontalFOV(a_rCamera)*0.5f );
    }

    // Distance from the camera at which its frustum is 2*a_fHalfHeight high
    public static float DistanceToCameraFromFrustumHeight( Camera a_rCamera, float a_fHalfHeight )
    {
        return a_fHalfHeight / Mathf.Tan( a_rCamera.fieldOfView*Mathf.Deg2Rad*0.5f );
    }

    // Horizontal field of view, in radians
    public static float HorizontalFOV( Camera a_rCamera )
    {
        // A 60 degree vertical view at aspect 16/9 gives about 91.5 degrees horizontally.
        return 2.0f * Mathf.Atan( Mathf.Tan( a_rCamera.fieldOfView*Mathf.Deg2Rad*0.5f ) * a_rCamera.aspect );
    }
}
