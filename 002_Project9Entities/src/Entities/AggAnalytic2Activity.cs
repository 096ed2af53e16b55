/*
 * Plain holder of one post's engagement counters, with no logic.
 */
namespace Project9Entities.Entities
{
    using System;

    /// <summary> The engagement totals of one post. </summary>
    public class AggAnalytic2Activity
    {
        /// <summary>
        /// Ties these totals to one post; every count is a long.
        /// </summary>
        public Guid ActivityId { get; set; }
        public long LikesCount { get; set; }
        public long CommentsCount { get; set; }
        public long SharesCount { get; set; }
        public long VotesCount { get; set; }
        public long ActualReachedCount { get; set; }
        public long PotentialReachedCount { get; set; }
        public long ActualEngagedCount { get; set; }
    }
}
