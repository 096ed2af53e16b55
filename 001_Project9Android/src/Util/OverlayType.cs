/*
 * Overlay kinds 0 to 6; rewards is 0 and default, none is 6.
 */
namespace Project9Android.Util
{
    public enum OverlayType
    {
        rewards,
        network,
        invalidtoken,
        forbidden,
        unhandled ,
        usernamepasword , 
		none
    }
}
