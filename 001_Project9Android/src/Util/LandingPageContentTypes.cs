/*
 * Landing-page actions numbered by position, ADDTOIMPORTANT 1 through TEST 23; NONE is 9, not 0,
 * and inserting or reordering shifts every later value.
 */
namespace Project9Android.Util
{
    public enum LandingPageContentTypes
    {
        ADDTOIMPORTANT =1,
        REMOVEFROMIMPORTANT,
        HIDE,
        DELETE,
        EDIT,
        CLOSE,
        FAVOURITES,
        REMOVEFAVOURITE,
        NONE,
        FULLFIL,
        UPDATETITLE,
        UPDATEDOB,
        OFFERED,
        VOTE,
        LIKE,
        UNLIKE,
        COMMENT,
        IMPORTANT,
        SHARE,
        REACHED,
        ENGAGED,
        REMOVEAUDIOFILE,
        TEST
    }
}
