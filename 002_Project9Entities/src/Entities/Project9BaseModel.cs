namespace Project9Entities.Entities
{
    using System;
    using SQLite;

    /// <summary>
    /// Base of the operational records: the id is the local table's primary key, so rows are
    /// updated in place by id; F1-F9 carry the free operational attributes.
    /// </summary>
    public class Project9BaseModel
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public Guid CreatedByPersonId { get; set; }
        public string RecordState { get; set; }
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string F5 { get; set; }
        public string F6 { get; set; }
        public string F7 { get; set; }
        public string F8 { get; set; }
        public string F9 { get; set; }
    }
}
