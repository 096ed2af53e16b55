namespace Project9Entities.Masters
{
    using System;    

    /// <summary> This class contains properties for the action types. </summary>
    public  class ActionType:Project9MasterBaseModel
    {      
        public long RewardPoints { get; set; }
        /// <summary>
        /// Nullable, so an action type can have no badge.
        /// </summary>
        public Guid? BadgeId { get; set; }
        public int IntervalHours { get; set; }
        public Guid OrganizationId { get; set; }
    }
}
