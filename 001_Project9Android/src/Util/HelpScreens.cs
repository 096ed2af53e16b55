namespace Project9Android.Util
{
    /// <summary>
    /// Where the tour's "do not show" box sends the next start, stored under INITIALSCREENS, which
    /// MainActivity reads as InitialScreens.
    /// </summary>
    public enum HelpScreens
    {
        Login = (int)InitialScreens.WELCOME_SCREEN,
        Home = (int)InitialScreens.HOME_SCREEN
    }
}
