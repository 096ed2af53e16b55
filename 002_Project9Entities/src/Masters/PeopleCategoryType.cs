/*
 * Category type master with a description, scoped to one organization by OrganizationId.
 */
using System;

namespace Project9Entities.Masters
{
    public class PeopleCategoryType : Project9MasterBaseModel
    {
        public string Description { get; set; }
        public Guid OrganizationId { get; set; }
    }
}
