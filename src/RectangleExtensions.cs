#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion
namespace LevelEditorGame
{
    /// <summary>
    /// Provides Extensions for the Rectangle class.
    /// </summary>
    public static class RectangleExtensions
    {
        /// <summary>
        /// Calculates the signed depth of intersection between two rectangles.
        /// </summary>
        /// <param name="rectA">The first rectangle.</param>
        /// <param name="rectB">The second rectangle.</param>
        /// <returns>The overlap on each axis, or zero if the rectangles do not intersect.</returns>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers.
            Vector2 centerA = new Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2 centerB = new Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            // The signs point from B's centre toward A's, and that decides which way each depth
            // points.
            float distanceY = centerA.Y - centerB.Y;
            // When the centre distance equals the sum of the half sizes, the edges are only
            // touching and zero is returned.
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;

            // If we are not intersecting at all, return (0, 0).
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return Vector2.Zero;

            // Calculate and return intersection depths.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;
            // Each depth has the sign of the direction that moves A out of B. With A spanning x
            // 0–40 and B spanning 30–70, distanceX = -30, min = 40, so depthX = -40 + 30 = -10.
            return new Vector2(depthX, depthY);
        }
        /// <summary>
        /// Gets the position of the center of the bottom edge of the rectangle.
        /// </summary>
        /// <param name="rect">The rectangle</param>
        /// <returns>The center of the bottom edge.</returns>
        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            // The X value is fractional for odd widths: x = 10, width 5 gives 12.5.
            return new Vector2(rect.X + rect.Width / 2.0f, rect.Bottom);
        }
    }
}
