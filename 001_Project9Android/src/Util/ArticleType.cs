/*
 * Article kinds BLOG 1 and BENEFITS 2; unset 0 matches neither.
 */
namespace Project9Android.Util
{
    public enum ArticleType
    { 
        BLOG = 1,
        BENEFITS=2
    }
}
