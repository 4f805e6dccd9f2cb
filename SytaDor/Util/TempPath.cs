using System;
using System.IO;

namespace SytaDor.Util {
    /// <summary>
    /// Creates a uniquely named folder under the system temp path on construction, and deletes it
    /// with all its contents on Dispose.
    /// </summary>
    public class TempPath : IDisposable {

        /// <summary>
        /// The full path to the temporary folder created by this class.
        /// </summary>
        public string FolderPath {
            get {
                return folderPath;
                                    }
                                }

        private string folderPath = string.Empty;        

        public TempPath() {
            folderPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folderPath);
        }

        public void Dispose() {
            Dispose(true);
        }

        private void Dispose(bool disposing) {

            // GC this object if it's finalizer hasn't been called automatically
            if (disposing)
                GC.SuppressFinalize(this);   // Calling this ensures the destructor is never run IF Dispose was explicitly called.

            // Wipe away the entire folder
            try {
                // Any delete failure, such as a file still open, is swallowed so Dispose does not
                // throw.
                Directory.Delete(folderPath, true);
            } catch (Exception) {
            }
        }
    }
}
