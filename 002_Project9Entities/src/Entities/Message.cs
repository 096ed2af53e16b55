namespace Project9Entities.Entities
{
    using System;

    /// <summary> A message of a conversation (query or feedback) or of the inbox. </summary>
    public class Message : Project9BaseModel
    {
        public Guid ActivityId { get; set; }
        public string CreatedByPersonName { get; set; }
        public string DetailedData { get; set; }
        public int ContentTypeId { get; set; }
        public int FileStatus { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
