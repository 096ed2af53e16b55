namespace Project9Entities.Entities
{
    using System;

    /// <summary> A chat message between two people or to a group. </summary>
    public class Chat2Person : Project9BaseModel
    {
        public Guid ToPersonId { get; set; }
        public Guid P2PPersonId { get; set; }
        public bool IsGroupMessage { get; set; }
        public string Content { get; set; }
        public int ContentTypeId { get; set; }
        public int Status { get; set; }
        public int FileStatus { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
