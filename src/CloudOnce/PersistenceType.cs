namespace CloudOnce
{
    /// <summary>
    /// Controls common value selection when synchronizing data.
    /// </summary>
    public enum PersistenceType : short
    {
        /// <summary>
        /// This setting will always choose the most recent value.
        /// </summary>
        Latest = 0,
        /// <summary>
        /// This setting will prefer higher values when local and cloud value differ.
        /// </summary>
        Highest = 1,
        /// <summary>
        /// This setting will prefer lower values when local and cloud value differ.
        /// </summary>
        Lowest = 2,
    }
}
