using System.IO;

namespace Trident.Converters
{
    /// <summary>
    /// Converts file content into a string
    /// </summary>
    public class FileToString : IBaseConverterOutput<string>
    {
        private readonly string source;

        public FileToString(string filename)
        {
            source = filename;
        }

        /// <summary>
        /// Convert file content into a string
        /// </summary>
        /// <returns>File contents as string</returns>
        public string Convert()
        {
            using (FileStream fs = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (StreamReader reader = new StreamReader(fs))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
