using System;
using UnityEngine;

namespace EduUtils.Visual
{
    public static class TransformExtensions
    {
        // Turns the object about z so that its right side faces the point.
        public static void LookAt2D(this Transform transform, Vector3 point)
        {
            Vector3 direction = point - transform.position;
            Vector3 angles = transform.eulerAngles;
            angles.z = (float)(Math.Atan2(direction.y, direction.x) * 180 / Math.PI);
            transform.eulerAngles = angles;
        }
    }
}
