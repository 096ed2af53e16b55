/*
 * Record-state master type; every member comes from Project9MasterBaseModel.
 */
namespace Project9Entities.Masters
{
    public class RecordState : Project9MasterBaseModel
    {

    }
}
