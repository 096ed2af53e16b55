/*
 * Adds no members; Groups inherits all its base fields from Project9BaseModel.
 */
namespace Project9Entities.OperationalEntities
{
    using Project9Entities.Entities;

    public class GroupBaseModel : Project9BaseModel
    {
        #region Model properties
        #endregion Model properties
    }
}
