/*
 * Language entry that adds only a Name to the shared base model.
 */
namespace Project9Entities.Entities
{
    public class Language : Project9BaseModel
    {
        public string Name { get; set; }
    }
}
