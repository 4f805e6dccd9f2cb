/*
 * Adds a MemoryStream overload of Write that writes an entire byte array starting at offset zero.
 */
using System.IO;

namespace SytaDor.Util {
    public static class MemoryStreamExtension {
        public static void Write(this MemoryStream stream, byte[] buffer) {
            stream.Write(buffer, 0, buffer.Length);
                                        }
                                }
                } 
