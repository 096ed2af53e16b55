/*
 * Settable addresses; CommunicationEngine.Call puts PROJECTSHARPBASEURL in front of every route,
 * so it must be set first.
 */
namespace PCLServiceLib
{
    public static class LibraryConstants
    {
        public static string SOCKETHUBURL { get; set; }
        public static string SOCKETBASEURL { get; set; }
        public static string PROJECTSHARPBASEURL { get; set; }
        public static string IMAGECDNPATH { get; set; }
    }
}
