/*
 * Content kinds numbered from 1: NEWS 1, VIDEO 2, GALLERY 3.
 */
namespace Project9Android.Util
{
    public enum ArticleContentType
    {
        NEWS=1,
        VIDEO,
        GALLERY
    }
}
