/*
 * List row kinds: ListHeader 0, ListItem 1, by declaration order.
 */
namespace Project9Android.Util
{
    public enum ItemType
    {
        ListHeader,
        ListItem
    }
}
