/*
 * One item of the list that SaveMultMediaFile deserializes from the server.
 */
namespace PCLServiceLib.Engines
{
    public class MultiMediaFileInfo
    {
        public string Path { get; set; }
    }
}
