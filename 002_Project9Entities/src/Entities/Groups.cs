namespace Project9Entities.Entities
{
    using System;
    using Project9Entities.OperationalEntities;

    /// <summary>
    /// A group in the hierarchy. ParentId is nullable, so a group with no parent leaves it unset.
    /// </summary>
    public class Groups : GroupBaseModel
    {
        #region Model Properties

        /// <summary> Gets or sets Level Id. </summary>
        public Guid LevelId { get; set; }

        /// <summary> Gets or sets Parent Id. </summary>
        public Guid? ParentId { get; set; }

        /// <summary> Gets or sets Group Name. </summary>
        public string Name { get; set; }

        /// <summary> Gets or sets the Description. </summary>
        public string Description { get; set; }

        /// <summary> Gets or sets the Image url. </summary>
        public string ImageUrl { get; set; }

        /// <summary> Gets or sets  weather  a top most group or not. </summary>
        public bool IsParentGroup { get; set; }

        public long GroupMembersCount { get; set; }

        #region Calculated Properties

        /// <summary>
        /// Kept apart from GroupMembersCount, and nothing here ties the two counts together.
        /// </summary>
        public long HierarchyMembersCount { get; set; }
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// ForeParentIds and AdminGroups are single strings, not lists of Guid.
        /// </summary>
        public string ForeParentIds { get; set; }
        #endregion

        public string AdminGroups { get; set; }

        public string CommunicationMode { get; set; }

        #endregion Model Properties
    }
}
