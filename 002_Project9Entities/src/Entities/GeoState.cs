/*
 * Holds one state or region record: names and codes, a numeric location array, donor and
 * blood-request counters, population, images, text, five free string fields and audit data. It
 * inherits from nothing, so its Id and audit fields are declared here.
 */
using System;

namespace Project9Entities.Entities
{
    public class GeoState
    {
        public Guid Id { get; set; }
        public string StateName { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public double[] Location { get; set; }
        public long TotalDonors { get; set; }
        public long TotalBloodRequests { get; set; }
        public long ActiveBloodRequests { get; set; }
        public long Population { get; set; }
        public string ImageUrl { get; set; }
        public string ThumbUrl { get; set; }
        public string Description { get; set; }
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string F5 { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Nullable, unlike CreatedDateTime, so a record can carry no update time.
        /// </summary>
        public DateTime? UpdatedDateTime { get; set; }
        /// <summary>
        /// A plain string here, not the RecordState master type.
        /// </summary>
        public string RecordState { get; set; }
    }
}
