/*
 * Named, described category with an image, linked by Guid to a category type and an organization.
 */
using System;

namespace Project9Entities.Entities
{
    public class PeopleCategory : Project9BaseModel
    {
        public Guid CategoryTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public Guid OrganizationId { get; set; }
    }
}
