using System;

namespace Trident.Streams
{
    /// <summary>
    /// A value class representing unsigned 24-bit integers.
    /// </summary>
    [Serializable]
    public struct UInt24
    {
        /// <summary>
        /// Maximum value of a UInt24.  [2^24-1]
        /// </summary>
        [NonSerialized]
        public static readonly uint MaxValue = 0xffffff;
        
        /// <summary>
        /// Minimum value of a UInt24. [0]
        /// </summary>
        [NonSerialized]
        public static readonly uint MinValue = 0; 

        /// <summary>
        /// Internal representation of a UInt24 value.
        /// </summary>
        private readonly uint value;

        /// <summary>
        /// Returns a hash code for the object.
        /// </summary>
        /// <returns>Returns a 32-bit hash code for the object.</returns>
        public override int GetHashCode() { return (int)value; }

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>Returns a string representation of the object.</returns>
        public override string ToString() { return this.value.ToString(); }

        /// <summary>
        /// Returns the 32-bit unsigned integer representation the the 24-bit unsigned integer.
        /// </summary>
        /// <param name="m">Input UInt24.</param>
        /// <returns>Returns an implicit conversion from UInt24 to uint.</returns>
        public static implicit operator uint(UInt24 m) { return m.value; }
        
        /// <summary>
        /// Returns a 32-bit signed integer representation of the 24-bit unsigned integer.
        /// </summary>
        /// <param name="m">Input UInt24.</param>
        /// <returns>Returns an explicit conversion from UInt24 to int.</returns>
        public static explicit operator int(UInt24 m) { return (int)m.value; }

        /// <summary>
        /// Explicit cast from a uint to a 24-bit unsigned integer.
        /// </summary>
        /// <param name="val">uint value to cast from.</param>
        /// <returns>Returns an explicit conversion from uint to UInt24.</returns>
        public static explicit operator UInt24(uint val) { return new UInt24(val); }

        /// <summary>
        /// Implicit cast from a ushort to a 24-bit unsigned integer.
        /// </summary>
        /// <param name="val">ushort value to cast from.</param>
        /// <returns>Returns an implicit conversion from ushort to UInt24.</returns>
        public static implicit operator UInt24(ushort val) { return new UInt24((uint)val); }
        
        /// <summary>
        /// UInt24 constructor using an uint value for initialization.
        /// </summary>
        /// <param name="val">Value to initialize to.</param>
        public UInt24(uint val)
        {
              // Values above 0xFFFFFF wrap rather than throw; for example, 0x1000001 becomes 1.
              this.value = val & 0xffffff; // Bitwise & to discard bits higher than the low 24 bits.
        }
    };
}
