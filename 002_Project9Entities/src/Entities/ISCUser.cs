namespace Project9Entities.Entities
{
    using System;
    using System.Collections.Generic;

    /// <summary> The signed-in person as the server hands it over, and the profile being edited. </summary>
    public class ISCUser
    {
        public Guid Id { get; set; }
        public string Salutation { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string ImageURL { get; set; }
        public string DOB { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PinCode { get; set; }
        /// <summary> Group ids joined with "{#}". </summary>
        public string AdminGroupIds { get; set; }
        /// <summary> Group ids joined with "{#}". </summary>
        public string MemberGroupIds { get; set; }
        public long? TotalRewardPoints { get; set; }
        public List<Guid> PeopleCategoryIds { get; set; }
        public string F9 { get; set; }
    }
}
