/*
 * Adds no members to Project9MasterBaseModel; its empty constructor does nothing.
 */
using Project9Entities.Entities;

namespace Project9Entities.Masters
{
	public class Status : Project9MasterBaseModel
	{
		public Status ()
		{
		}

	}
}
