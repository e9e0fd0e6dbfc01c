namespace Dreamteck.Splines
{
    /// <summary>
    /// Parameterless callbacks; the same pair is repeated under Dreamteck0.Splines.
    /// </summary>
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}

namespace Dreamteck0.Splines
{
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}
