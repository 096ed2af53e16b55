/*
 * Adds a Description string and two Guid references, StructureTypeId and OrganizationId, to the
 * fields inherited from Project9MasterBaseModel; being non-nullable, the Guids always hold some
 * value, unlike the string.
 */
using System;

namespace Project9Entities.Masters
{
    public class GroupTypeData : Project9MasterBaseModel
    {

        string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }


        Guid _StructureTypeId;

        public Guid StructureTypeId
        {
            get { return _StructureTypeId; }
            set { _StructureTypeId = value; }
        }


        Guid _OrganizationId;

        public Guid OrganizationId
        {
            get { return _OrganizationId; }
            set { _OrganizationId = value; }
        }
		
	}
}
