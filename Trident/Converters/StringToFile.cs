using System.IO;
using System.Text;

namespace Trident.Converters
{
    /// <summary>
    /// Converts a string into file content
    /// </summary>
    public class StringToFile : IBaseConverterInput<string>
    {
        private readonly string destination;

        public StringToFile(string filename)
        {
            destination = filename;
        }

        /// <summary>
        /// Set input value
        /// </summary>
        /// <param name="input">File content to be outputted</param>
        public void SetSource(string input)
        {
            using (FileStream fs = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None))
            using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
            {
                writer.Write(input);
            }
        }
    }
}
