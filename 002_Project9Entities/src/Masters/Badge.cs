namespace Project9Entities.Masters
{
    /// <summary> A badge a person can earn. </summary>
    public class Badge
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }
}
