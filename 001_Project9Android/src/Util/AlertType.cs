/*
 * Alert kinds ERROR 0, INFO 2, CONFIRMATION 3; value 1 is unnamed.
 */
namespace Project9Android.Util
{
    public enum AlertType
    {
       ERROR = 0,
       INFO = 2,
       CONFIRMATION = 3
    }
}
