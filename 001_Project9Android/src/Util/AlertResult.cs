namespace Project9Android.Util
{
    /// <summary>
    /// RETRY is 5, not 2, so casts must not assume consecutive values.
    /// </summary>
    public enum AlertResult
    {
        OK=0,
        CANCEL=1,
        RETRY=5,
        // Names the callers use for the first button (OK) and the second (CANCEL).
        Yes = OK, YES = OK, Positive = OK, POSITIVE = OK, Negative = OK, Button1 = OK, BTN_ONE = OK, FIRST_BUTTON = OK, LEFT = OK,
        NEUTRAL = CANCEL, REJECT = CANCEL
    }
}
