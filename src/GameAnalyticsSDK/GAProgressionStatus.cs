namespace GameAnalyticsSDK
{
    /// <summary>
    /// Defines a set of available progression statuses
    /// </summary>
    public enum GAProgressionStatus
    {
        /// <summary>
        /// Zero value, so an uninitialised status is Undefined, not Start.
        /// </summary>
        Undefined,
        Start,
        Complete,
        Fail
    }
}
