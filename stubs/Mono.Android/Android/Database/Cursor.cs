// Stands in for the Android host API: Android.Database cursors (ICursor, and MatrixCursor for rows held in memory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Database
{
    public interface ICursor : Java.Lang.IJavaObject
    {
        int Count { get; }
        bool IsAfterLast { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int pos = -1;
        public MatrixCursor(string[] columnNames) { columns = columnNames; }
        public void AddRow(IEnumerable columnValues) => rows.Add(columnValues.Cast<object>().ToArray());
        public int Count => rows.Count;
        public bool IsAfterLast => pos >= rows.Count;
        public bool MoveToFirst() { pos = 0; return rows.Count > 0; }
        public bool MoveToNext() { if (pos < rows.Count) pos++; return pos < rows.Count; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = GetColumnIndex(columnName);
            return i >= 0 ? i : throw new ArgumentException("column '" + columnName + "' does not exist");
        }
        public string GetString(int columnIndex) => rows[pos][columnIndex]?.ToString();
        public void Close() { }
    }

    public class SQLException : Java.Lang.RuntimeException { public SQLException(string error) : base(error) { } }
}
