namespace CloudOnce
{
    /// <summary>
    /// Interval setting, in seconds. Use this enum, as an argument, when creating new data objects.
    /// </summary>   
    public enum Interval
    {
        /// <summary>
        /// Each value is the period in seconds. Disabled is 0, which is also the default.
        /// </summary>
        Disabled = 0,
        Every30Seconds = 30,
        Every60Seconds = 60,
        Every90Seconds = 90,
        Every120Seconds = 120,
        Every300Seconds = 300,
        Every600Seconds = 600
    }
}
