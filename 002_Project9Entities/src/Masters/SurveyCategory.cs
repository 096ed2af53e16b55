/*
 * Survey category with the same shape as the knowledge game category: Name, Description and a
 * non-nullable OrganizationId on Project9BaseModel.
 */
using System;
using Project9Entities.Entities;

namespace Project9Entities.Masters
{
	public class SurveyCategory: Project9BaseModel
    {
		string _Name;

		public string Name {
			get{ return _Name; }
			set{ _Name = value; }
		}

		string _Description;

		public string Description {
			get{ return _Description; }
			set{ _Description = value; }
		}

		Guid _OrganizationId;

		public Guid OrganizationId {
			get{ return _OrganizationId; }
			set{ _OrganizationId = value; }
		}
    }
}
