using UnityEngine;
using System;

public static class Vector4Extensions
{
    public static Vector4 NormalizeAsVector3(this Vector4 orig)
    {
        // This turns the Vector4 into a Vector3, normalizes it and turns it back since Vector4.normalize normalizes by all xyzw dimensions;
        Vector3 flattenedOrigVector3 = orig;
        flattenedOrigVector3.Normalize();
        // The w component is carried over unchanged; only x, y and z are rescaled, so (3, 0, 4, 7)
        // becomes (0.6, 0, 0.8, 7).
        return new Vector4(flattenedOrigVector3.x, flattenedOrigVector3.y, flattenedOrigVector3.z, orig.w);
    }
}
