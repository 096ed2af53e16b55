namespace Project9Android.Util
{
    /// <summary>
    /// Start screen chosen in Settings, stored under INITIALSCREENS, which MainActivity reads as
    /// InitialScreens: the record list is HOME_SCREEN, the tutorial HELP_SCREEN.
    /// </summary>
    public enum PageLoadType
    {
        HorizVertListRecordsScreen = (int)InitialScreens.HOME_SCREEN,
        WebViewTutorialScreen = (int)InitialScreens.HELP_SCREEN
    }
}
