namespace Project9Android.Util
{
    /// <summary>
    /// Values run 0 to 15 with no gaps; reordering changes the stored numbers.
    /// </summary>
    public enum Analytic2ActionType
    { 
        Like = 0,
        UnLike = 1,
        Vote = 2,
        Share = 3,
        Comment = 4,
        Play = 5,
        Read = 6,
        Reached = 7,
        Hide = 8,
        Delete = 9,
        Edit = 10,
        Close = 11,
        Favourites = 12,
        RemoveFavourite = 13,
        Engaged=14,
        Answered=15
    }
}
