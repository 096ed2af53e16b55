namespace Project9Android.Util
{
    /// <summary>
    /// ContentTypeId of chat media; the numbers are those of CommonEnums.ChatContentType.
    /// </summary>
    public enum ViewType
    {
        Image = 2,
        Video = 3,
        Audio = 5
    }
}
