using Microsoft.Xna.Framework;

namespace LevelEditorGame
{
    /// <summary>
    /// A circle primitive, used for circle-based collision.
    /// </summary>
    struct Circle
    {
        /// <summary>
        /// The center of this circle.
        /// </summary>
        public Vector2 Center;

        /// <summary>
        /// The radius of this circle.
        /// </summary>
        public float Radius;

        public Circle(Vector2 position, float radius)
        {
            this.Center = position;
            this.Radius = radius;
        }

        /// <summary>
        /// Determines whether or not this circle intersects a rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle to test.</param>
        /// <returns>True if there was an intersection, false otherwise.</returns>
        public bool Intersects(Rectangle rectangle)
        {
            // Find the closest point to the circle within the rectangle
            Vector2 closestPoint = new Vector2(
                MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));

            // Calculate the distance between the circle's Center and this closest point
            Vector2 vector = Center - closestPoint;
            // Comparing squared lengths avoids a square root.
            float distanceSquared = vector.LengthSquared();

            // If the distance is less than the circle's radius, an intersection occurs
            return (distanceSquared < (Radius * Radius));
        }
    }
}
