namespace Project9Entities.Helpers
{
    using System.Collections.Generic;
    using Project9Entities.OperationalEntities;

    /// <summary> A group card: the group, its roles and its child groups. </summary>
    public class ClientGroupsModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public long GroupMembersCount { get; set; }
        public long HierarchyMembersCount { get; set; }
        public List<People2Group> Role2People { get; set; }
        public List<ClientGroupsModel> ChildGroups { get; set; }
    }
}
