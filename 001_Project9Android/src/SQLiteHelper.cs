/*
 * Provides a read-only SQLite database that ships as the app asset "Project9DB.db". CreateDataBase
 * copies the asset into the personal folder when that copy cannot be opened, and OpenDataBase then
 * opens the copy read-only. Callers therefore need to call CreateDataBase before OpenDataBase.
 * Close releases the opened copy and then the helper's own connection. OnCreate and OnUpgrade are
 * empty, so the schema comes only from the asset.
 */
using System;
using System.IO;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Util;

namespace Project9Android
{
    public class SQLiteHelper : SQLiteOpenHelper
    {
        private static String path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        /// <summary>
        /// The path is static, so every instance points at the same file.
        /// </summary>
        private static String dataBasePath = Path.Combine(path, "Project9DB.db"); //DATABASE NAME
        private SQLiteDatabase myDataBase;
        private Context myContext;
        public SQLiteHelper(Context context) : base(context, "Project9DB.db", null, 1)
        {
            myContext = context;
        }

        public void CreateDataBase()
        {
            // Existence is judged by whether the file opens as a database, not merely whether a
            // file exists.
            bool dbExist = CheckDataBase();
            if (!dbExist) //if it NOT exist, copy it from the assets folder
            {
                // Only an IOException is wrapped, with its message appended to the new text; other
                // exceptions propagate unchanged.
                try { CopyDataBase(); }
                catch (System.IO.IOException e) { throw new Exception("Error copying database" + e.Message); }
            }
        }

        public void OpenDataBase()
        {
            try
            {
                String myPath = dataBasePath;
                // A failure to open is printed to the console and swallowed, leaving myDataBase
                // with its previous value, or null on the first call.
                myDataBase = SQLiteDatabase.OpenDatabase(myPath, null, Android.Database.Sqlite.DatabaseOpenFlags.OpenReadonly);
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.Message);
            }
        }

        public override void Close()
        {
            if (myDataBase != null)
                myDataBase.Close();

            base.Close();
        }
        public override void OnCreate(SQLiteDatabase db) { }

        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
        }

        private bool CheckDataBase()
        {
            SQLiteDatabase checkDB = null;
            try
            {
                String myPath = dataBasePath;
                // Only SQLiteException is caught here; any other failure to open propagates to
                // CreateDataBase.
                checkDB = SQLiteDatabase.OpenDatabase(myPath, null, DatabaseOpenFlags.OpenReadonly);
            }
            catch (SQLiteException e)
            {
                Log.Error("YUVA KERATALU", e.Message);
            }

            if (checkDB != null)
            {
                checkDB.Close();
            }
            return checkDB == null ? false : true;
        }

        private void CopyDataBase()
        {
            // A file that is already present is never overwritten, even when CheckDataBase could
            // not open it.
            if (!File.Exists(dataBasePath))
            {
                using (BinaryReader br = new BinaryReader(myContext.Assets.Open("Project9DB.db"))) //Input stream
                {
                    using (BinaryWriter bw = new BinaryWriter(new FileStream(dataBasePath, FileMode.Create))) //Output Stream
                    {
                        // Copies in 2048-byte chunks until Read returns 0. For example, a
                        // 5000-byte asset is written as 2048, 2048 and 904 bytes.
                        byte[] buffer = new byte[2048];
                        int length = 0;
                        while ((length = br.Read(buffer, 0, buffer.Length)) > 0)
                            bw.Write(buffer, 0, length);
                    }
                }
            }
        }
    }
}
