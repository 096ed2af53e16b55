/*
 * Defines the shared record shape for master data, with identity, name, creation and update audit
 * fields, record state and five free string slots, and an Organization type that extends it with
 * location and image fields.
 */
namespace Project9Entities.Masters
{
    using System;

    public class Project9MasterBaseModel
    {
        #region Master Model
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string CustomName { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public Guid CreatedByPersonId { get; set; }
        public string CreatedByPersonName { get; set; }
        /// <summary>
        /// Update fields are nullable, so a never-updated record can leave updater and update time
        /// empty, unlike the non-nullable creation fields.
        /// </summary>
        public Guid? UpdatedByPersonId { get; set; }
        public string UpdatedByPersonName { get; set; }
        public DateTime? UpdatedDateTime { get; set; }
        public string RecordState { get; set; }
        #endregion Master Model
        #region OperationalAttributes
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string F5 { get; set; }
        #endregion OperationalAttributes
    }

    public class Organization : Project9MasterBaseModel
    {
        public string Description { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string ImageUrl { get; set; }
        public string FeedBackGroupId { get; set; }
    }
}
