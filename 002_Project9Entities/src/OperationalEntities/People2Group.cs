/*
 * Links a person to a group under a role, keeping the role type and person name beside their ids.
 */
using System;
using Project9Entities.Entities;

namespace Project9Entities.OperationalEntities
{
    public class People2Group : Project9BaseModel
    {
        public Guid RoleId { get; set; }
        public string RoleType { get; set; }
        public Guid PeopleId { get; set; }
        public string PersonName { get; set; }
        public Guid GroupId { get; set; }
    }
}
