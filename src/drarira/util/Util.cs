/*
 * Static 2D helpers: the angle of a vector in degrees or radians, the vector and distance between
 * two points, and a cubic Bezier point.
 */
using System;
using Microsoft.Xna.Framework;

namespace drarira.util
{
    public class Util
    {
        /// <summary>
        /// Angle from +X in the range [-90, 270): X of zero gives ±90 by the sign of Y, and
        /// negative X adds pi to the arctangent; e.g. (-1, -1) gives 45 + 180 = 225.
        /// </summary>
        public static float toDegrees(Vector2 v)
        {
            if (v.X == 0)
            {
                return MathHelper.ToDegrees(((v.Y >= 0 ? 1 : -1))*3.1415927f/2f);
            }
            if (v.X < 0)
            {
                return MathHelper.ToDegrees((float)System.Math.Atan(v.Y / v.X) + 3.1415927f);
            }
            return MathHelper.ToDegrees((float)System.Math.Atan(v.Y / v.X));
        }

        public static float toDegrees(float x1, float y1, float x2, float y2)
        {
            float x = x2 - x1;
            float y = y2 - y1;
            return toDegrees(new Vector2(x, y));
        }
        /// <summary>
        /// Same cases in radians, range [-pi/2, 3pi/2).
        /// </summary>
        public static float toRadian(Vector2 v)
        {
            if (v.X == 0)
            {
                return ((v.Y >= 0 ? 1 : -1)) *3.1415927f /2f;
            }
            if (v.X < 0)
            {
                return (float)System.Math.Atan(v.Y / v.X) + 3.1415927f;
            }
            return (float)System.Math.Atan(v.Y / v.X);
        }

        public static float toRadian(float x1, float y1, float x2, float y2)
        {
            float x = x2 - x1;
            float y = y2 - y1;
            return toRadian(new Vector2(x, y));
        }

        public static Vector2 toVector(float x1, float y1, float x2, float y2)
        {
            float x = x2 - x1;
            float y = y2 - y1;
            return new Vector2(x, y);
        }

        public static float length(float x1, float y1, float x2, float y2)
        {
            float x = x2 - x1;
            float y = y2 - y1;
            return (float)System.Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Tangents t1 and t2 are offsets from their end points and become the inner control points
        /// p1+t1 and p2+t2; u 0 gives p1, u 1 gives p2, and u 0.5 weights the four points 1/8, 3/8,
        /// 3/8, 1/8.
        /// </summary>
        public static Vector2 bezier(Vector2 p1, Vector2 t1, Vector2 p2, Vector2 t2, float u)
        {
            t1 += p1;
            t2 += p2;
            float a = (1 - u) * (1 - u) * (1 - u);
            float b = 3 * u * (1 - u) * (1 - u);
            float c = 3 * u * u * (1 - u);
            float d = u * u * u;
            return new Vector2(p1.X * a + t1.X * b + t2.X * c + p2.X * d, p1.Y * a + t1.Y * b + t2.Y * c + p2.Y * d);
        }
    }
}
