namespace Project9Entities.Entities
{
    /// <summary> A category of news, blogs and videos. </summary>
    public class Category : Project9BaseModel
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
    }
}
