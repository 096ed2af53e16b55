/*
 * Startup screens numbered 0 to 5 by position; reordering changes values.
 */
namespace Project9Android.Util
{
    public enum InitialScreens
    {
       WELCOME_SCREEN,
       VERIFICATION_SCREEN,
       OTP_SCREEN,
       REGISTRATION_SCREEN,
       HOME_SCREEN,
       HELP_SCREEN
    }
}
