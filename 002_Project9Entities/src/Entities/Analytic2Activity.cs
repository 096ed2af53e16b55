namespace Project9Entities.Entities
{
    using System;

    /// <summary> One person's engagement with a post: a like, comment, share, view or vote. </summary>
    public class Analytic2Activity : Project9BaseModel
    {
        public Guid ActivityId { get; set; }
        public Guid PersonId { get; set; }
        public string PersonName { get; set; }
        public string AnalyticType { get; set; }
        public string Data1 { get; set; }
    }
}
