namespace Project9Android.Util
{
    /// <summary>
    /// ContentTypeId of a conversation message; the numbers are those of CommonEnums.ChatContentType.
    /// </summary>
    public enum MessageContentTypeEnum
    {
        Text = 1,
        Image = 2,
        AudioMusic = 5
    }
}
