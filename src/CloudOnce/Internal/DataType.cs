namespace CloudOnce.Internal {
    /// <summary>
    /// This enum contains all available data types that CloudOnce's storage can store.
    /// </summary>
    public enum DataType : short {
        /// <summary>
        /// A boolean value. Can be either true or false, 0 or 1.
        /// </summary>
        /// <remarks>
        /// Internal type: bool
        /// </remarks>
        Bool = 0x00,

        /// <summary>
        /// A double-precision floating point number. Use this for real numbers, e.g. fractions.
        /// </summary>
        /// <remarks>
        /// Internal type: double
        /// </remarks>
        Double = 0x01,

        /// <summary>
        /// A single-precision floating point number. Use this for real numbers, e.g. fractions.
        /// </summary>
        /// <remarks>
        /// Internal type: float
        /// </remarks>
        Float = 0x02,

        /// <summary>
        /// A 32-bit integer. You can use this for any whole number. A number of type int can hold signed values from 
        /// -2,147,483,648 to 2,147,483,647.
        /// </summary>
        /// <remarks>
        /// Internal type: int
        /// </remarks>
        Int = 0x03,

        /// <summary>
        /// A sequence of characters (a string).
        /// </summary>
        /// <remarks>
        /// Internal type: string
        /// </remarks>
        String = 0x04,
        /// <summary>
        /// A 32-bit unsigned integer (uint). You can use this for any whole number, unsigned. A number of type uint can hold
        /// unsigned values from 0 to 4,294,967,295.
        /// </summary>
        /// <remarks>
        /// Internal type: uint
        /// </remarks>
        UInt = 0x05,

        /// <summary>
        /// A 64-bit signed integer. You can use this for any whole number. A number of type long can hold signed values from
        /// -2^63 to 2^63 - 1.
        /// </summary>
        /// <remarks>
        /// Internal type: long
        /// </remarks>
        Long = 0x06,

        /// <summary>
        /// A decimal number.
        /// </summary>
        Decimal = 0x07,
    }
}
