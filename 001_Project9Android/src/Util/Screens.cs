/*
 * Screen size classes 0 to 3, from SMALL_PHONE to TABLET10INCH.
 */
namespace Project9Android.Util
{
    public enum Screens
    {
        SMALL_PHONE = 0,
        PHONE = 1,
        TABLET7INCH = 2,
        TABLET10INCH = 3
    }
}
