// Stand-in for the DBF reader classes of the FastDBF library, which NuGet does not serve here: only
// the members that Form1.LoadDbfFile calls. Reading is handed on to the DbfReader of
// NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace FindGeolCode
{
    public class DbfColumn
    {
        public enum DbfColumnType { Character, Number, Boolean, Date, Memo, Binary, Ole }

        public DbfColumn(DbfField field)
        {
            Name = field.Name;
            switch (field.FieldType)
            {
                case DbfType.Numeric:
                case DbfType.Float: ColumnType = DbfColumnType.Number; break;
                case DbfType.Logical: ColumnType = DbfColumnType.Boolean; break;
                case DbfType.Date: ColumnType = DbfColumnType.Date; break;
                default: ColumnType = DbfColumnType.Character; break;
            }
        }

        public string Name { get; }

        public DbfColumnType ColumnType { get; }
    }

    public class DbfHeader
    {
        private readonly DbfColumn[] columns;

        public DbfHeader(DbfFieldCollection fields)
        {
            columns = fields.Select(field => new DbfColumn(field)).ToArray();
        }

        public int ColumnCount { get { return columns.Length; } }

        public DbfColumn this[int index] { get { return columns[index]; } }
    }

    public class DbfRecord
    {
        private readonly string[] values;

        public DbfRecord(DbfHeader header)
        {
            values = new string[header.ColumnCount];
        }

        public bool IsDeleted { get; internal set; }

        public int ColumnCount { get { return values.Length; } }

        public string this[int index] { get { return values[index]; } }

        internal void Fill(DbfFieldCollection fields)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Convert.ToString(fields[i].Value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class DbfFile
    {
        private readonly Encoding encoding;
        private DbfReader reader;

        public DbfFile(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public DbfHeader Header { get; private set; }

        /// <summary>
        /// Here the mode argument is ignored and the file is only ever read through a DbfReader,
        /// while FastDBF's Open opens its file stream with the FileMode it is given.
        /// </summary>
        public void Open(string path, FileMode mode)
        {
            reader = new DbfReader(path, encoding);
            Header = new DbfHeader(reader.Fields);
        }

        /// <summary>
        /// Reads the next record into <paramref name="record"/>; false after the last one.
        /// </summary>
        public bool ReadNext(DbfRecord record)
        {
            bool deleted;
            if (!reader.Read(out deleted)) return false;
            record.IsDeleted = deleted;
            record.Fill(reader.Fields);
            return true;
        }

        public void Close()
        {
            reader.Dispose();
        }
    }
}
