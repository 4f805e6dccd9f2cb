using System;
using System.Linq;
using System.IO;

namespace SytaDor.Util
{
  /// <summary>
  /// Class that wraps System.IO.Path.GetTempFileName() and provides
  /// and implicit destructor.  Upon instance destruction, the
  /// file is deleted.  Currently this class does not support
  /// filter out bad file names or undelted files upon
  /// instance creation.
  /// </summary>
  public class TempFile : IDisposable
  {
    /// <summary>
    /// Gets the FilePath of the Temp File.
    /// </summary>
    public string FilePath
    {
      get { return this.filePath; }
    }

    /// <summary>
    /// Variable containing the path to the Temp File.
    /// </summary>
    private string filePath = string.Empty;

    /// <summary>
    /// Initalizes a new instance of TempFile.
    /// </summary>
    public TempFile()
    {
      // GetTempFileName creates an empty file on disk right away, so any instance that is not
      // disposed leaves that file behind.
      this.filePath = System.IO.Path.GetTempFileName();
    }

    /// <summary>
    /// This method implements the IDisposable.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
    }

    /// <summary>
    /// This method deletes the Temp File.
    /// </summary>
    /// <param name="disposing">Determine if the calls is from Dispose or otherwise</param>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        // No finalizer is declared, so this call has no effect and nothing deletes the file unless
        // Dispose is called.
        GC.SuppressFinalize(this);
      }

      try
      {
        // Errors are swallowed, so a file that is still open or locked stays on disk without any
        // report.
        System.IO.File.Delete(this.filePath);
      }
      catch
      {
        // Cannot throw an exception in IDisposables.
      }
    }
  }
}
