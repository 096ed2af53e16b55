/*
 * Data-free marker attribute, allowed only on properties; its presence alone carries meaning.
 */
using System;

namespace SQLite
{

	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute:Attribute{

	}
}
