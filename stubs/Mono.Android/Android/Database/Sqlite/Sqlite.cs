// Stands in for the Android host API: Android.Database.Sqlite, opening real SQLite files through sqlite-net (the app's own SQLite package).
using Android.Content;

namespace Android.Database.Sqlite
{
    public enum DatabaseOpenFlags { OpenReadwrite = 0, OpenReadonly = 1 }

    public class SQLiteException : SQLException { public SQLiteException(string error) : base(error) { } }

    public abstract class SQLiteClosable : Java.Lang.Object { }

    public sealed class SQLiteDatabase : SQLiteClosable
    {
        public interface ICursorFactory { }

        readonly SQLite.SQLiteConnection connection;
        SQLiteDatabase(SQLite.SQLiteConnection connection) { this.connection = connection; }

        // fails, as Android does, when the file is missing or is not a database
        public static SQLiteDatabase OpenDatabase(string path, ICursorFactory factory, DatabaseOpenFlags flags)
        {
            var open = flags == DatabaseOpenFlags.OpenReadonly ? SQLite.SQLiteOpenFlags.ReadOnly : SQLite.SQLiteOpenFlags.ReadWrite;
            SQLite.SQLiteConnection c = null;
            try
            {
                c = new SQLite.SQLiteConnection(new SQLite.SQLiteConnectionString(path, open | SQLite.SQLiteOpenFlags.FullMutex, false));
                c.ExecuteScalar<int>("PRAGMA schema_version");
                return new SQLiteDatabase(c);
            }
            catch (SQLite.SQLiteException e)
            {
                c?.Dispose();
                throw new SQLiteException(e.Message + ": " + path);
            }
        }
        public void Close() => connection.Close();
        protected override void Dispose(bool disposing) => Close();
    }

    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version) { }
        public virtual void Close() { }
        public abstract void OnCreate(SQLiteDatabase db);
        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
    }
}
