/*
 * SQLite-mapped record keyed by the Guid Id; Age is stored independently of the string DOB.
 */
using System;
using SQLite;

namespace Project9Entities.OperationalEntities
{
	public class TestingClass
	{
		[PrimaryKey]
		public Guid Id { get; set;}
		public string Name { get; set;}
		public string Gender { get; set;}
		public string DOB { get; set; }
		public int Age { get; set;}
	}
}
