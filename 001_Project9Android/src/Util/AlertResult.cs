namespace Project9Android.Util
{
    /// <summary>
    /// RETRY is 5, not 2, so casts must not assume consecutive values.
    /// </summary>
    public enum AlertResult
    {
        OK=0,
        CANCEL=1,
        RETRY=5
    }
}
