/*
 * Registration stages from NONE at 1 to REGISTRATION at 4; 0 unnamed.
 */
namespace Project9Android.Util
{
    public enum RegistrationStatus
    {
       NONE=1,
       OTPSCREEN,
       WALL,
       REGISTRATION
    }
}
