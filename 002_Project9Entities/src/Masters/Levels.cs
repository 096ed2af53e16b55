/*
 * Level record on Project9MasterBaseModel; the nullable ParentId lets a level stand without a
 * parent, while OrganizationId, a plain Guid, always holds a value.
 */
using System;

namespace Project9Entities.Masters
{
	public class Levels : Project9MasterBaseModel
	{

		string _Description;

		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		Guid? _ParentId;

		public Guid? ParentId {
			get{ return _ParentId; }
			set{ _ParentId = value; }
		}

		Guid _OrganizationId;

		public Guid OrganizationId {
			get{ return _OrganizationId; }
			set{ _OrganizationId = value; }
		}

		public Levels ()
		{
		}

	}
}
