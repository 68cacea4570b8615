// Stand-in for the Unity engine: UnityEngine.Quaternion, as this project calls it.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;

        public float y;

        public float z;

        public float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        // Unity's order: around z, then x, then y (degrees).
        public static Quaternion Euler(Vector3 euler)
        {
            double toRadians = Math.PI / 180.0 * 0.5;
            double sx = Math.Sin(euler.x * toRadians);
            double cx = Math.Cos(euler.x * toRadians);
            double sy = Math.Sin(euler.y * toRadians);
            double cy = Math.Cos(euler.y * toRadians);
            double sz = Math.Sin(euler.z * toRadians);
            double cz = Math.Cos(euler.z * toRadians);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        // The Euler angles in [0, 360) that Euler turns back into this rotation; default(Quaternion) gives zero.
        internal Vector3 ToEulerAngles()
        {
            double xx = x * x;
            double yy = y * y;
            double zz = z * z;
            double m12 = 2.0 * (y * z - w * x);
            double angleX;
            double angleY;
            double angleZ;
            if (Math.Abs(m12) < 0.99999)
            {
                angleX = Math.Asin(-m12);
                angleY = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (xx + yy));
                angleZ = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (xx + zz));
            }
            else
            {
                angleX = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                angleY = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (yy + zz));
                angleZ = 0.0;
            }
            return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
        }

        private static float Degrees(double radians)
        {
            // Rounds the angles to four decimal places, unlike Unity's eulerAngles, which returns
            // them unrounded.
            double degrees = Math.Round(radians * 180.0 / Math.PI, 4) % 360.0;
            if (degrees < 0)
            {
                degrees += 360.0;
            }
            // No negative zero.
            return (float)(degrees + 0.0);
        }
    }
}
