using System;
using System.IO;

namespace SytaDor.Util.StringEncoding
{
    /// <summary>
    /// This is an interface for an encoding strategy, a concrete design pattern.
    /// </summary>
    public interface IStrCodeStrategy
    {
        /// <summary>
        /// Encode turns a string into bytes, and Decode reads a string back from a stream.
        /// </summary>
        byte[] Encode(String input);
        String Decode(Stream ins);
    }
}
