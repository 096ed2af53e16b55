/*
 * Plain data for a post sent to the server, with no logic of its own. Unlike the operational
 * records, it does not derive from Project9BaseModel and has no [PrimaryKey], so Id is an ordinary
 * property here and the type has no F1 to F9 fields.
 */
namespace Project9Entities.Entities
{
    using System;
    using System.Collections.Generic;
    using Project9Entities.Helpers;

    /// <summary> A post as it is sent to the server when it is created or updated. </summary>
    public class Activity2Person
    {
        /// <summary>
        /// Guid of the post; the create and update payloads in ActivityHelperModel carry it.
        /// </summary>
        public Guid Id { get; set; }
        public string ActionType { get; set; }
        public string Type { get; set; }
        public string RelevantDataTitle { get; set; }
        public string RelevantDataDescription { get; set; }
        public string Remarks { get; set; }
        public string URL { get; set; }
        public string ImageURL { get; set; }
        public bool IsAnonymous { get; set; }
        public DateTime FromDateTime { get; set; }
        public DateTime ToDateTime { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public Guid CreatedByPersonId { get; set; }
        public string CreatedByPersonName { get; set; }
        public List<GroupInfo2Model> GroupInfo { get; set; }
    }
}
