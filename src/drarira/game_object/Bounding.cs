/*
 * Tests whether two game objects' collision shapes overlap, choosing the test from each shape's
 * div. Circles and axis-aligned boxes are centred on the object position and use XNA bounding
 * volumes. A rotated box is tested against the other shape taken as a circle of radius r: first by
 * its corners, then by whether the circle centre lies inside, then by the distance to each edge.
 * Pairs not covered by a branch, including any shape with div NONE, report no hit.
 */
using System;
using Microsoft.Xna.Framework;

namespace drarira.game_object
{
    public class Bounding
    {
        public const int NONE = 0;
        public const int CIRCLE = 1;
        public const int BOX = 2;
        public const int ROTATE_BOX = 3;

        public int div;
        /// <summary>
        /// Radius for CIRCLE; for ROTATE_BOX it is read as the rotation angle in degrees.
        /// </summary>
        public float r;
        /// <summary>
        /// Full width and height; the tests use half of each around the object position.
        /// </summary>
        public int w;
        public int h;

        /// <summary>
        /// Scratch volumes reused by every call to avoid allocating. Only X and Y are written, so Z
        /// stays 0 and the XNA tests act in the plane.
        /// </summary>
        private static BoundingSphere sphere1 = new BoundingSphere(new Vector3(0, 0, 0), 0);
        private static BoundingSphere sphere2 = new BoundingSphere(new Vector3(0, 0, 0), 0);
        private static BoundingBox box1 = new BoundingBox(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
        private static BoundingBox box2 = new BoundingBox(new Vector3(0, 0, 0), new Vector3(0, 0, 0));

        public static bool judge(GameObjectInfo o1, GameObjectInfo o2)
        {
            return judgeInner(o1.bounding, o1.pos.X, o1.pos.Y, o2.bounding, o2.pos.X, o2.pos.Y);
        }

        private static bool judgeInner(Bounding b1, float x1, float y1, Bounding b2, float x2, float y2)
        {
            if (b1.div == ROTATE_BOX || b2.div == ROTATE_BOX)
            {
                Bounding box;
                float boxX, boxY;
                Bounding circle;
                float circleX, circleY;
                // When both shapes are rotated boxes, b1 is the box and b2 is tested as a circle
                // using its r.
                if (b1.div == ROTATE_BOX)
                {
                    box = b1; boxX = x1; boxY = y1;
                    circle = b2; circleX = x2; circleY = y2;
                }
                else
                {
                    box = b2; boxX = x2; boxY = y2;
                    circle = b1; circleX = x1; circleY = y1;
                }

                float halfW = box.w / 2f;
                float halfH = box.h / 2f;
                float rad = MathHelper.ToRadians(box.r);
                float cos = (float)Math.Cos(rad);
                float sin = (float)Math.Sin(rad);

                float[] px = new float[4];
                float[] py = new float[4];
                // Corners are the local points (-w/2,+h/2), (+w/2,+h/2), (+w/2,-h/2) and
                // (-w/2,-h/2), rotated by the angle and shifted to the box centre. They run in
                // order round the perimeter, so index c and (c+1)%4 always form a side.
                px[0] = -halfW * cos - halfH * sin + boxX;
                py[0] = -halfW * sin + halfH * cos + boxY;
                px[1] = halfW * cos - halfH * sin + boxX;
                py[1] = halfW * sin + halfH * cos + boxY;
                px[2] = halfW * cos - -halfH * sin + boxX;
                py[2] = halfW * sin + -halfH * cos + boxY;
                px[3] = -halfW * cos - -halfH * sin + boxX;
                py[3] = -halfW * sin + -halfH * cos + boxY;

                // A corner strictly inside the circle is a hit.
                for (int c = 0; c < px.Length; c++)
                {
                    float dx = px[c] - circleX;
                    float dy = py[c] - circleY;
                    if (dx * dx + dy * dy < circle.r * circle.r)
                    {
                        return true;
                    }
                }

                // Checks that the circle centre lies in the interior wedge at corner 1, between
                // its sides toward corners 0 and 2, and also in the wedge at the opposite corner
                // 3, between its sides toward 2 and 0. The two right-angle wedges overlap exactly
                // on the rectangle.
                float[] startX = { px[1], px[3] };
                float[] startY = { py[1], py[3] };
                float[] endX = { px[0], px[2] };
                float[] endY = { py[0], py[2] };
                bool[] inside = new bool[2];
                for (int c = 0; c < 2; c++)
                {
                    float vx = endX[c] - startX[c];
                    float vy = endY[c] - startY[c];
                    float wx = circleX - startX[c];
                    float wy = circleY - startY[c];
                    float cross = vx * wy - vy * wx;
                    float dot = vx * wx + vy * wy;
                    // Atan2 of cross and dot gives the signed angle from the side to the centre; a
                    // counter-clockwise angle of 0 to 90 degrees puts the centre inside that
                    // corner's wedge.
                    float angle = (float)Math.Atan2(cross, dot);
                    inside[c] = (angle >= 0 && angle <= Math.PI / 2);
                }
                if (inside[0] && inside[1])
                {
                    return true;
                }

                for (int c = 0; c < 4; c++)
                {
                    float ex = px[(c + 1) % 4] - px[c];
                    float ey = py[(c + 1) % 4] - py[c];
                    float len2 = ex * ex + ey * ey;
                    float dot = ex * (px[c] - circleX) + ey * (py[c] - circleY);
                    // t is the centre's projection onto the side as a fraction of its length,
                    // clamped to the segment. For side (0,0)-(10,0) and centre (4,3), t = 0.4, the
                    // nearest point is (4,0) and the distance is 3, a hit when r exceeds 3.
                    float t = -dot / len2;
                    if (t < 0)
                    {
                        t = 0;
                    }
                    else if (t > 1)
                    {
                        t = 1;
                    }
                    float nearX = px[c] + ex * t;
                    float nearY = py[c] + ey * t;
                    if (Math.Sqrt((circleX - nearX) * (circleX - nearX) + (circleY - nearY) * (circleY - nearY)) < circle.r)
                    {
                        return true;
                    }
                }
            }

            if (b1.div == CIRCLE)
            {
                if (b2.div == CIRCLE)
                {
                    sphere1.Center.X = x1;
                    sphere1.Center.Y = y1;
                    sphere1.Radius = b1.r;
                    sphere2.Center.X = x2;
                    sphere2.Center.Y = y2;
                    sphere2.Radius = b2.r;
                    ContainmentType result = sphere1.Contains(sphere2);
                    // Contains reports Contains, Intersects or Disjoint. Either of the first two
                    // counts as overlap, so one shape fully inside the other is also a hit.
                    return (result == ContainmentType.Contains || result == ContainmentType.Intersects);
                }
                if (b2.div == BOX)
                {
                    sphere1.Center.X = x1;
                    sphere1.Center.Y = y1;
                    sphere1.Radius = b1.r;
                    box2.Min.X = x2 - b2.w / 2f;
                    box2.Min.Y = y2 - b2.h / 2f;
                    box2.Max.X = x2 + b2.w / 2f;
                    box2.Max.Y = y2 + b2.h / 2f;
                    ContainmentType result = sphere1.Contains(box2);
                    return (result == ContainmentType.Contains || result == ContainmentType.Intersects);
                }
                return false;
            }

            if (b1.div == BOX)
            {
                if (b2.div == CIRCLE)
                {
                    box1.Min.X = x1 - b1.w / 2f;
                    box1.Min.Y = y1 - b1.h / 2f;
                    box1.Max.X = x1 + b1.w / 2f;
                    box1.Max.Y = y1 + b1.h / 2f;
                    sphere2.Center.X = x2;
                    sphere2.Center.Y = y2;
                    sphere2.Radius = b2.r;
                    ContainmentType result = box1.Contains(sphere2);
                    return (result == ContainmentType.Contains || result == ContainmentType.Intersects);
                }
                if (b2.div == BOX)
                {
                    box1.Min.X = x1 - b1.w / 2f;
                    box1.Min.Y = y1 - b1.h / 2f;
                    box1.Max.X = x1 + b1.w / 2f;
                    box1.Max.Y = y1 + b1.h / 2f;
                    box2.Min.X = x2 - b2.w / 2f;
                    box2.Min.Y = y2 - b2.h / 2f;
                    box2.Max.X = x2 + b2.w / 2f;
                    box2.Max.Y = y2 + b2.h / 2f;
                    ContainmentType result = box1.Contains(box2);
                    return (result == ContainmentType.Contains || result == ContainmentType.Intersects);
                }
            }
            return false;
        }
    }
}
