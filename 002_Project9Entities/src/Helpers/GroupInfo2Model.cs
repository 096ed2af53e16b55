namespace Project9Entities.Helpers
{
    /// <summary> A group a post is aimed at; IsHierarchy aims it at the group's children too. </summary>
    public class GroupInfo2Model
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public bool IsHierarchy { get; set; }
    }
}
