/*
 * Error kinds numbered from 1: ERROR 1, CLOSE 2; none is 0.
 */
namespace Project9Android.Util
{
    public enum ErrorType
    {
        ERROR=1,
        CLOSE
    }
}
