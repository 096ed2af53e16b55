using System;

namespace SQLite
{
    /// <summary>
    /// Flags for the Create/Add methods used for Per-Table operations. This
    /// is helpful for when you are constructing your data classes.
    /// </summary>
    [Flags]
    public enum CreateFlags {
        /// <summary>
        /// Use default settings.
        /// Don't implicitly assume primary keys
        /// Don't implicitly assume indexes
        /// </summary>
        None = 0,
        /// <summary>
        /// When creating a new table, assume that a Column named "ID" is
        /// the Primary Key.
        /// </summary>
        ImplicitPK = 0x1,
        /// <summary>
        /// When creating a new table, assume that a Column named "MyClass_Id"
        /// may be a foreign key to another table.
        /// </summary>
        ImplicitIndex = 0x2,
        /// <summary>
        /// Assume that Implicit PKs and Implicit Indexes are turned on.
        /// </summary>
        AllImplicit = 0x3,
        /// <summary>
        /// Use Autoincrement for the Primary Key column.
        /// </summary>
        AutoIncPK = 0x4
    }
}
