namespace Project9Android.Models
{
    /// <summary>
    /// One row of a post's options menu; Type names the action (a LandingPageContentTypes name).
    /// </summary>
    public class MenuOptionModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int ImagerResource { get; set; }
        public string Type { get; set; }
    }
}
