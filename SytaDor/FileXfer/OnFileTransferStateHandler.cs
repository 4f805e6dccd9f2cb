namespace SytaDor.FileXfer
{
    /// <summary>
    /// Declares the handler signature for file transfer state events and their arguments.
    /// </summary>
    public delegate void OnFileTransferStateHandler(object sender, OnFileTransferStateArgs args);
}
