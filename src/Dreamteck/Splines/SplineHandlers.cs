namespace Dreamteck.Splines
{
    /// <summary>
    /// Parameterless callbacks.
    /// </summary>
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}
