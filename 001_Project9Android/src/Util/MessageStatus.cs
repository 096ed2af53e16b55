namespace Project9Android.Util
{
    /// <summary>
    /// Send result stored on a conversation message; the numbers are those of
    /// CommonEnums.ChatMessageStatus (Sent, Failed).
    /// </summary>
    public enum MessageStatus
    {
        Success = 1,
        Failed = 6
    }
}
