namespace Project9Android.Util
{
    /// <summary>
    /// FileStatus of a chat or conversation message; 0, the column default, is the plain state.
    /// </summary>
    public enum ChatFileStatusEnum
    {
        DeafultOrDownloaded = 0,
        FileCached,
        FileUploaded,
        RestoredInitiated,
        FileUploadInProgress,
        FileUploadFailed,
        FileDownloadInProgress,
        FileDownloadFailed
    }
}
