/*
 * Generates a closed Bezier rounded rectangle from eight broken points, two per corner, placed
 * where each straight edge meets a corner arc. Positions are set first, then one handle per point
 * is pushed toward its corner so each arc bends like a quarter ellipse; the ninth point copies the
 * first to close the loop.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class RoundedRectangle : SplinePrimitive
    {
        public Vector2 size = Vector2.one;

        public float xRadius = 0.25f;

        public float yRadius = 0.25f;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Bezier;
            closed = true;
            CreatePoints(9, SplinePoint.Type.Broken);
            // insideSize is the straight length of each edge: size (2,1) with both radii 0.25
            // leaves (1.5, 0.5).
            Vector2 insideSize = size - new Vector2(xRadius, yRadius) * 2f;
            points[0].SetPosition(Vector3.up / 2f * insideSize.y + Vector3.left / 2f * size.x);
            points[1].SetPosition(Vector3.up / 2f * size.y + Vector3.left / 2f * insideSize.x);
            points[2].SetPosition(Vector3.up / 2f * size.y + Vector3.right / 2f * insideSize.x);
            points[3].SetPosition(Vector3.up / 2f * insideSize.y + Vector3.right / 2f * size.x);
            points[4].SetPosition(Vector3.down / 2f * insideSize.y + Vector3.right / 2f * size.x);
            points[5].SetPosition(Vector3.down / 2f * size.y + Vector3.right / 2f * insideSize.x);
            points[6].SetPosition(Vector3.down / 2f * size.y + Vector3.left / 2f * insideSize.x);
            points[7].SetPosition(Vector3.down / 2f * insideSize.y + Vector3.left / 2f * size.x);
            // 2(√2−1)/3·r·2 equals 4/3(√2−1)·r ≈ 0.552·r, the quarter-circle handle length;
            // xRadius 0.25 gives about 0.138.
            float xWidth = 2f * (Mathf.Sqrt(2f) - 1f) / 3f * xRadius * 2f;
            float yWidth = 2f * (Mathf.Sqrt(2f) - 1f) / 3f * yRadius * 2f;
            // Even points set tangent2 and odd points set tangent, so the two handles facing each
            // corner arc are the ones moved, each pointing into its corner.
            points[0].SetTangent2Position(points[0].position + Vector3.up * yWidth);
            points[1].SetTangentPosition(points[1].position + Vector3.left * xWidth);
            points[2].SetTangent2Position(points[2].position + Vector3.right * xWidth);
            points[3].SetTangentPosition(points[3].position + Vector3.up * yWidth);
            points[4].SetTangent2Position(points[4].position + Vector3.down * yWidth);
            points[5].SetTangentPosition(points[5].position + Vector3.right * xWidth);
            points[6].SetTangent2Position(points[6].position + Vector3.left * xWidth);
            points[7].SetTangentPosition(points[7].position + Vector3.down * yWidth);
            // The ninth point repeats the first so the loop closes on the left edge.
            points[8] = points[0];
        }
    }
}
