/*
 * Generates a closed linear rectangle centred on the origin: four corners from size, clockwise
 * from top-left, plus a closing copy of the first.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Rectangle : SplinePrimitive
    {
        public Vector2 size = Vector2.one;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Linear;
            closed = true;
            CreatePoints(5, SplinePoint.Type.Smooth);
            // Tangents equal positions, so no corner gets a handle offset; size (2,1) puts this
            // corner at (-1, 0.5).
            points[0].position = points[0].tangent = Vector3.up / 2f * size.y + Vector3.left / 2f * size.x;
            points[1].position = points[1].tangent = Vector3.up / 2f * size.y + Vector3.right / 2f * size.x;
            points[2].position = points[2].tangent = Vector3.down / 2f * size.y + Vector3.right / 2f * size.x;
            points[3].position = points[3].tangent = Vector3.down / 2f * size.y + Vector3.left / 2f * size.x;
            points[4] = points[0];
        }
    }
}
