/*
 * In edit mode and in play, each gizmo draw copies the position, normal, both tangents and size of
 * every point from splineComputer onto the same index of _splineComputer, all in world space. The
 * copy runs only when both references are set, so the target spline keeps matching the source as
 * the source is edited.
 */
using UnityEngine;

[ExecuteInEditMode]

public class CopyPoints : MonoBehaviour
{
    public Dreamteck.Splines.SplineComputer splineComputer;
    public Dreamteck.Splines.SplineComputer _splineComputer;


    // Use this for initialization
    void Start()
    {

    }

    void OnDrawGizmos()
    {
        if (splineComputer != null)
        {
            if (_splineComputer != null)
            {
                Dreamteck.Splines.SplinePoint[] pointsArray = _splineComputer.GetPoints(Dreamteck.Splines.SplineComputer.Space.World);
                // The loop count comes from the target's points, so the source is read at each of
                // those indices.
                for (int i = 0; i < _splineComputer.GetPoints(Dreamteck.Splines.SplineComputer.Space.World).Length; i++)
                {
                    pointsArray[i].position = splineComputer.GetPoint(i, Dreamteck.Splines.SplineComputer.Space.World).position;
                    pointsArray[i].normal = splineComputer.GetPoint(i, Dreamteck.Splines.SplineComputer.Space.World).normal;
                    pointsArray[i].tangent = splineComputer.GetPoint(i, Dreamteck.Splines.SplineComputer.Space.World).tangent;
                    pointsArray[i].tangent2 = splineComputer.GetPoint(i, Dreamteck.Splines.SplineComputer.Space.World).tangent2;
                    pointsArray[i].size = splineComputer.GetPoint(i, Dreamteck.Splines.SplineComputer.Space.World).size;
                }
                // The edited array is written back in world space so the target takes the copied
                // values.
                _splineComputer.SetPoints(pointsArray, Dreamteck.Splines.SplineComputer.Space.World);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
