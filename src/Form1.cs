/*
 * Assigns a map name, code and description to each gravity point by finding the shapefile polygon
 * that contains it. The constructor creates an in-memory SQLite table xyp, and the point reader
 * fills it with x, y and point number, leaving map, code and desc empty. Find code reloads that
 * table and then walks every *.shp file in the chosen folder. For each polygon part it fetches the
 * points inside the part's bounding box, runs a crossing-number test on them and writes matches
 * back by (x,y). It then writes all rows, ordered by point, to the output file. An optional legend
 * DBF, loaded when it is chosen, replaces polygon codes and descriptions through two dictionaries
 * keyed by IDSRF.
 */
using System;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Catfood.Shapefile;
using System.Linq;
using System.Collections.Generic;

namespace FindGeolCode
{
    public partial class Form1 : Form
    {
        #region Variables

        /// <summary>
        /// Scratch state for the polygon part being tested: btn_find resets the bounds and both
        /// vertex lists at the start of each part. It then fills them with that part's vertices, so
        /// they are valid only inside that loop.
        /// </summary>
        double polygxmin, polygxmax, polygymin, polygymax;
        List<double> polX = new List<double>();
        List<double> polY = new List<double>();

        /// <summary>
        /// The one connection that holds table xyp; every read, insert and update in this form goes
        /// through it.
        /// </summary>
        private SQLiteConnection conn;

        /// <summary>
        /// With ":memory:" the database lives only while this connection is open, so closing it
        /// discards all loaded points.
        /// </summary>
        private string connectionString = "Data Source=:memory:";

        /// <summary>
        /// Legend descriptions (POPIS), keyed by the trimmed IDSRF value; LoadDbfFile fills it and
        /// btn_find reads it.
        /// </summary>
        private Dictionary<string, string> aNames = new Dictionary<string, string>();
        /// <summary>
        /// Legend codes (IN_TL), keyed the same way; btn_find switches a polygon's code and
        /// description only when its idsrf is a key here.
        /// </summary>
        private Dictionary<string, string> aCodes = new Dictionary<string, string>();

        #endregion Variables

        #region Start of program
        public Form1()
        {
            InitializeComponent();
            //Create db in memory
            conn = new SQLiteConnection(connectionString);
            // The connection is opened once here and stays open, because the in-memory table
            // exists only while it is open.
            conn.Open();

            // The key is (x,y). A second input line with the same coordinates makes the insert
            // throw, which ends reading at that line, and Find code then writes nothing.
            string createStr = "create table xyp (x double, y double, point int, map varchar(12), code varchar(12), desc varchar(256), PRIMARY KEY (x,y))";
            SQLiteCommand createCmd = new SQLiteCommand(createStr, conn);
            createCmd.ExecuteNonQuery();
        }
        #endregion Start of program

        #region Click event
        /// <summary>
        /// Closing the connection drops the in-memory table before the form closes.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (conn != null) conn.Close();
            Close();
        }

        private void btn_data_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.InitialDirectory = Environment.CurrentDirectory;
            OpenDialog.Filter = "Data file (*.dat) |*.dat";
            OpenDialog.RestoreDirectory = true;
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                txt_data.Text = OpenDialog.FileName;
                // Proposes an output file beside the input, e.g. D:\work\grav.dat gives
                // D:\work\grav_code.dat; choosing a new input file overwrites any output name
                // chosen earlier.
                txt_out.Text = Path.GetDirectoryName(txt_data.Text) + "\\" + Path.GetFileNameWithoutExtension(txt_data.Text) + "_code.dat";
            }
        }

        private void btn_shp_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = Environment.CurrentDirectory;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txt_shp.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btn_legenda_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.InitialDirectory = Environment.CurrentDirectory;
            OpenDialog.Filter = "Uniform legend file (*.dbf) |*.dbf";
            OpenDialog.RestoreDirectory = true;
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                txt_legenda.Text = OpenDialog.FileName;
                // The legend dictionaries are filled only here, when a file is chosen through this
                // dialog.
                LoadDbfFile();
            }
        }

        private void btn_out_Click(object sender, EventArgs e)
        {
            SaveFileDialog ExportDialog = new SaveFileDialog();
            ExportDialog.InitialDirectory = Environment.CurrentDirectory;
            ExportDialog.Filter = "Data file (*.dat) |*.dat";
            ExportDialog.RestoreDirectory = true;
            if (ExportDialog.ShowDialog() == DialogResult.OK)
            {
                txt_out.Text = ExportDialog.FileName;
            }
        }
        #endregion Click event

        #region Read files
        //Read Unified Legend dbf file
        private void LoadDbfFile()
        {
            string filename = txt_legenda.Text;
            List<String> columnNames = new List<string>();
            // Text fields of the DBF are decoded with the system's default ANSI code page.
            DbfFile dbf = new DbfFile(System.Text.Encoding.Default);
            dbf.Open(filename, FileMode.Open);

            // Clearing both dictionaries makes a newly chosen legend replace the previous one
            // instead of merging with it.
            aNames.Clear();
            aCodes.Clear();
            columnNames.Clear();

            for (int i = 0; i < dbf.Header.ColumnCount; i++)
            {
                if (dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Binary &&
                    dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Memo &&
                    dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Ole)
                {
                    string newName = "";
                    if (!aNames.TryGetValue(dbf.Header[i].Name.ToUpper(), out newName))
                    {
                        newName = dbf.Header[i].Name;
                    }
                    columnNames.Add(newName);
                }
            }

            DbfRecord dbfrecord = new DbfRecord(dbf.Header);
            // The same record object is refilled on each call, and the loop ends when ReadNext
            // reports no more records.
            while (dbf.ReadNext(dbfrecord))
            {
                if (dbfrecord.IsDeleted) continue; //Don't read logically deleted records - personal preference

                string code = "";
                string name = "";
                for (int i = 0; i < dbfrecord.ColumnCount; i++)
                {
                    // This filter skips Number columns, unlike the header loop above, so IDSRF,
                    // POPIS and IN_TL are read only when the DBF stores them as non-numeric
                    // columns.
                    if (dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Binary &&
                        dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Memo &&
                        dbf.Header[i].ColumnType != DbfColumn.DbfColumnType.Number
                        )
                    {
                        string value = dbfrecord[i];

                        // IDSRF must come before POPIS and IN_TL in the header, since they use the
                        // code read so far in this record, or "" if none. A repeated key takes the
                        // values of its last record.
                        if (dbf.Header[i].Name == "IDSRF") code = value.Trim();
                        if (dbf.Header[i].Name == "POPIS")
                        {
                            name = value;
                            aNames[code] = name;
                        }
                        if (dbf.Header[i].Name == "IN_TL")
                        {
                            name = value;
                            aCodes[code] = name;
                        }
                    }
                }
            }

            dbf.Close();
        }
        //Read input Gravimetric Data and fill it into database
        private bool ReadInputData()
        {
            string[] line_par = null;
            char[] Separator = null;
            // The field separator follows the culture: where the decimal separator is ".", fields
            // split on commas and spaces, otherwise on semicolons and spaces, so a comma can serve
            // as a decimal mark.
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ".")
            {
                Separator = new char[] { ',', ' ' };
            }
            else
            {
                Separator = new char[] { ';', ' ' };
            }
            string fname = txt_data.Text;
            //open file
            try
            {
                using (StreamReader str_r = new StreamReader(fname))
                {
                    string line, search;
                    string emptyLiteral;
                    double x, y, point;

                    emptyLiteral = "''";  //empty string
                    //Get empty database
                    search = "delete from xyp";
                    SQLiteCommand insCmd = new SQLiteCommand(search, conn);
                    // Emptying the table first lets Find code be run again without rows from an
                    // earlier run.
                    insCmd.ExecuteScalar();

                    while ((line = str_r.ReadLine()) != null)
                    {
                        // Under a comma-decimal culture every dot is turned into a comma before
                        // parsing. For example, "1.5;2.5;7" becomes "1,5;2,5;7" and parses as 1.5,
                        // 2.5 and 7.
                        if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ",")
                            line = line.Replace(".", ",");
                        line_par = line.Split(Separator, StringSplitOptions.RemoveEmptyEntries);
                        // Lines with fewer than three fields, or whose first three fields are not
                        // numbers, such as headers, are skipped without error.
                        if (line_par.GetLength(0) < 3) continue;
                        if (!double.TryParse(line_par[0], out x)) continue;
                        if (!double.TryParse(line_par[1], out y)) continue;
                        if (!double.TryParse(line_par[2], out point)) continue;
                        // Map, code and desc start as empty strings, so a point that no polygon
                        // contains is still written out, with empty quoted fields.
                        search = "insert into xyp (x,y,point,map,code,desc) values (@x, @y, @point, " + emptyLiteral + ", " + emptyLiteral + "," + emptyLiteral + " )";

                        insCmd = new SQLiteCommand(search, conn);
                        insCmd.Parameters.AddWithValue("@x", x);
                        insCmd.Parameters.AddWithValue("@y", y);
                        insCmd.Parameters.AddWithValue("@point", point);
                        insCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or insert failure shows its message and returns false, which stops
                // btn_find before any shapefile is read.
                MessageBox.Show("Error - " + ex.Message);
                return false;
            }

            return true;
        }

        #endregion Read files

        #region Find codes in polygons

        private void btn_find_Click(object sender, EventArgs e)
        {
            bool inside;
            int point = -1;
            int i = 0, j = 0;
            double x, y;

            string idsrf = "";
            string mapName = "";
            string code = "";
            string description = "";

            string search = "";
            string retStr = "";

            // Reading the data file first rebuilds table xyp, so each run codes only the points in
            // the current input file.
            if (!ReadInputData()) return;
            //Read all shp files
            SQLiteCommand insCmd;
            SQLiteDataReader reader;
            // Only *.shp files directly in the chosen folder are searched, not its subfolders.
            string[] filenames = Directory.GetFiles(txt_shp.Text, "*.shp");

            //=========== Progress bar ==================================

            progressBar1.Value = 0;
            progressBar1.Maximum = filenames.Count();
            label3.Text = "Map 0 of " + filenames.Count().ToString();
            // DoEvents lets the form repaint the progress bar and label, since all work runs on
            // the UI thread.
            Application.DoEvents();

            //=============== SHP =============
            foreach (var f in filenames)
            {
                mapName = Path.GetFileNameWithoutExtension(f);
                // The last two characters of the file name are dropped to form the map name, e.g.
                // "M3510" gives "M35".
                mapName = mapName.Substring(0,mapName.Length-2);
                try
                {
                    // A file that throws while being read is skipped by the catch below without
                    // advancing the progress bar. Updates it has already made to points stay in
                    // the table.
                    using (Shapefile shapefile = new Shapefile(f))
                    {
                        foreach (Shape shape in shapefile)
                        {
                            switch (shape.Type)
                            {
                                case ShapeType.Polygon:
                                    var polygon = shape as ShapePolygon;
                                    // Every polygon gives three attributes: idsrf for the legend
                                    // lookup, idvmp as its default code and nazov as its default
                                    // description.
                                    idsrf = polygon.GetMetadata("idsrf");
                                    code = polygon.GetMetadata("idvmp"); //get IDVMP of each polygon                                                    
                                    description = polygon.GetMetadata("nazov");

                                    // With a legend path set, a polygon whose idsrf is a legend
                                    // key takes the legend code and description; otherwise it
                                    // keeps its own idvmp and nazov.
                                    if (txt_legenda.Text != "") //use legenda
                                    {
                                        if (aCodes.ContainsKey(idsrf))
                                        {
                                            code = aCodes[idsrf].Trim();
                                            description = aNames[idsrf].Trim();
                                        }
                                    }

                                    // A polygon whose final code is empty never changes any point.
                                    if (code != "")//skip areas without IDVMP
                                    {
                                        // Each part is tested on its own, so a point counts as
                                        // inside when it lies within any single part of the
                                        // polygon.
                                        foreach (PointD[] part in polygon.Parts)
                                        {
                                            // Starting from ±1e38, the first vertex sets both the
                                            // minimum and the maximum of each axis.
                                            polygxmin = polygymin = 1e38;
                                            polygxmax = polygymax = -1e38;
                                            polX.Clear();
                                            polY.Clear();
                                            foreach (PointD vertex in part) //Search all points in SHP/SHX
                                            {
                                                polX.Add(vertex.X);
                                                polY.Add(vertex.Y);
                                                if (vertex.X < polygxmin) polygxmin = vertex.X;
                                                if (vertex.X > polygxmax) polygxmax = vertex.X;
                                                if (vertex.Y < polygymin) polygymin = vertex.Y;
                                                if (vertex.Y > polygymax) polygymax = vertex.Y;
                                            }
                                        
                                            /// Take only points with x,y in polygon extent
                                            search = "select x,y,point from xyp where x >= @xmin and x <= @xmax and y >= @ymin and y <= @ymax";
                                        
                                            // The inclusive bounding-box query is only a cheap
                                            // prefilter; the crossing test below decides each
                                            // returned point.
                                            insCmd = new SQLiteCommand(search, conn);
                                            insCmd.Parameters.AddWithValue("@xmin", polygxmin);
                                            insCmd.Parameters.AddWithValue("@xmax", polygxmax);
                                            insCmd.Parameters.AddWithValue("@ymin", polygymin);
                                            insCmd.Parameters.AddWithValue("@ymax", polygymax);
                                            reader = insCmd.ExecuteReader();
                                            while (reader.Read())
                                            {
                                                x = reader.GetDouble(0);
                                                y = reader.GetDouble(1);
                                                point = reader.GetInt32(2);

                                                //Point in polygon test (crossing number)
                                                inside = false;
                                                // The edges tested join each vertex to the one
                                                // before it, with i trailing j. On the first pass i
                                                // and j are both 0, giving a zero-length edge that
                                                // can never cross. No edge runs from the last vertex
                                                // back to the first, so a ring is closed only when
                                                // its last vertex repeats its first, as shapefile
                                                // rings do.
                                                i = 0;
                                                j = 0;
                                                for (j = 0; j < polX.Count; j++)                                                
                                                {
                                                    if (i == polX.Count) break;
                                                    if ((polY[j] <= y && y < polY[i]) || (polY[i] <= y && y < polY[j]))
                                                    {
                                                        // This is the x of the edge at height y; the state
                                                        // flips when that crossing lies at or right of the
                                                        // point. Example: edge (0,0)-(0,10) and point (-1,5)
                                                        // give a crossing at x = 0, and -1 <= 0 flips it. An
                                                        // edge takes the y of its lower end but not of its
                                                        // upper end, so a vertex at height y counts once
                                                        // where the boundary passes it, and a horizontal
                                                        // edge never.
                                                        if (x <= (polX[i] - polX[j]) * (y - polY[j]) / (polY[i] - polY[j]) + polX[j])
                                                        {
                                                            inside = !inside;
                                                        }
                                                    }
                                                    i = j;
                                                }
                                                // A point that several polygons contain keeps the
                                                // values of the last one tested, in file order and
                                                // then shape order.
                                                if (inside == true)
                                                {
                                                    // Apostrophes in the description become spaces
                                                    // before it is stored.
                                                    description = description.Replace('\'', ' ');
                                                    description = description.Trim();
                                                    //save map name, code (IDVMP) for point (x,y)
                                                    search = "update xyp set map=@map, code=@code, desc=@desc where x=@x and y=@y;";
                                                    insCmd = new SQLiteCommand(search, conn);
                                                    insCmd.Parameters.AddWithValue("@map", mapName);
                                                    insCmd.Parameters.AddWithValue("@code", code);
                                                    insCmd.Parameters.AddWithValue("@desc", description);
                                                    insCmd.Parameters.AddWithValue("@x", x);
                                                    insCmd.Parameters.AddWithValue("@y", y);
                                                    insCmd.ExecuteNonQuery();
                                                }
                                            }
                                            // The reader is closed after each part before the next
                                            // part builds its own query.
                                            reader.Close();
                                        }//foreach part
                                    }
                                    break;

                                default: break;
                            }//switch
                        }//foreach
                    }//Shp
                }//try
                catch (Exception)
                {
                    continue;
                }
                // The bar counts only files read without an exception, so after a skipped file it
                // ends below its maximum.
                progressBar1.Value++;
                label3.Text = "Map " + progressBar1.Value.ToString() + " of " + filenames.Count().ToString();
                Application.DoEvents();
            }
            //======== save results
            using (StreamWriter str_w = new StreamWriter(txt_out.Text, false, System.Text.Encoding.Default))
            {

                //select all results
                search = "select * from xyp order by point";
                insCmd = new SQLiteCommand(search, conn);
                reader = insCmd.ExecuteReader();
                while (reader.Read())
                {
                    x = reader.GetDouble(0);
                    y = reader.GetDouble(1);
                    point = reader.GetInt32(2);
                    mapName = reader.GetString(3); //map
                    code = reader.GetString(4);//code
                    description = reader.GetString(5);//desc

                    // Each line is fixed-width numbers followed by three quoted strings. For
                    // example, x = 1234.5, y = 20 and point = 7 give "    1234.500       20.000
                    // 7" and then the map, code and description in quotes.
                    retStr = string.Format("{0,12:F3} {1,12:F3} {2,10:D} \"{3}\" \"{4}\" \"{5}\"", x, y, point, mapName, code, description);
                    str_w.WriteLine(retStr);
                }
                reader.Close();
                str_w.Close();
                MessageBox.Show("Code for data are saved");
            }
        }

        #endregion Find codes in polygons
    }
}
