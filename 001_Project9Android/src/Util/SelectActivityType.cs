/*
 * Activity categories: 0 to 8 are sequential; 63, 64 and 70 match the same-named ActivityType
 * values.
 */
using SQLite;

namespace Project9Android.Util
{
    public enum SelectActivityType
    {
        All=0,
        NewsandUpdates=1,
        Schedule=2,
        Snags=3,
        ReviewANDRating=4,
        Reward=5,
        Announcement=6,
        Appreciation=7,
        AppreciationGiven=63  ,
        AppreciationRecieved=64 ,
        Favourites=8 ,
        BenefitPost=70
   }
}
