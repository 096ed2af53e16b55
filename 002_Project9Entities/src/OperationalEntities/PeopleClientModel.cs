/*
 * Smaller person view with contact details, location text, a group id string, reward points and an
 * app-install flag; People extends it with full profile data.
 */
using Project9Entities.Entities;

namespace Project9Entities.OperationalEntities
{
    public class PeopleClientModel : Project9BaseModel
    {
        public string Name { get; set; }
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public string MemberGroupIds { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so missing points stay distinct from zero.
        /// </summary>
        public long? TotalRewardPoints { get; set; }
        public bool IsAppInstalled { get; set; }
    }
}
