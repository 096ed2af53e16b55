/*
 * Declares an internal class with no members, visible only inside this assembly.
 */
namespace Project9Android.Util
{
    internal class ProjectEnum
    {
    }

}
