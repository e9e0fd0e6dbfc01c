namespace GameAnalyticsSDK
{
    /// <summary>
    /// Defines a set of possible resource flow types.
    /// </summary>
    public enum GAResourceFlowType
    {
        /// <summary>
        /// Zero value; an unset flow type is neither Source nor Sink.
        /// </summary>
        Undefined,
        Source,
        Sink
    }
}
