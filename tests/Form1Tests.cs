/*
 * Tests Form1 by clicking its buttons on a shown instance and checking the text boxes, the
 * message-box texts and the output file it writes. Each test gets its own temporary folder with a
 * maps subfolder, where it writes point files, polygon shapefiles and a legend .dbf. Click runs a
 * WinForms timer while a button's handler blocks, and each tick answers the first dialog it has
 * not yet handled. Message boxes are recorded, and file or folder dialogs are handed to a callback
 * such as Choose. Tests run one at a time, since they share Application.OpenForms and the current
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using Xunit;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FindGeolCode.Tests
{
    /// <summary>
    /// Drives Form1 through its buttons. The dialogs and message boxes are modal forms under Mono:
    /// a timer answers them from inside their own message loop.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh GUID-named folder
        /// and a fresh form.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FindGeolCodeTests", Guid.NewGuid().ToString("N"));
        private readonly Form1 form = new Form1();

        public Form1Tests()
        {
            // The expected output lines such as "25.000" use '.' as the decimal separator.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(Path.Combine(dir, "maps"));
            // Showing the form lists it in Application.OpenForms, where Click skips it by
            // reference.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // ChooseFilesFillsTheFields sets the current directory inside this folder, so it is
            // moved out before the folder is deleted.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StartOpensTheMainWindow()
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Main builds its own Form1, so the test's form is excluded and the tick waits
                // until the new window exists.
                var shown = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f != form);
                if (shown == null) return;
                timer.Stop();
                seen.Add(shown.Text);
                // The state and the texts are read while the window is still open, before Close.
                seen.Add(Connection(shown).State.ToString());
                seen.AddRange(new[] { "label3", "txt_data", "txt_shp", "txt_legenda", "txt_out" }.Select(name => shown.Controls[name].Text));
                shown.Close();
            };
            timer.Start();
            // Program.Main is non-public, static and parameterless, hence reflection and a null
            // argument list.
            typeof(Form1).Assembly.GetType("FindGeolCode.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.Equal(new[] { "Find Geological Code", "Open", "Map 0 of 0", "", "", "", "" }, seen);
        }

        [Fact]
        public void ChooseFilesFillsTheFields()
        {
            string data = Path.Combine(dir, "grav.dat");
            File.WriteAllText(data, "");
            Click("btn_data", dialog => Choose(dialog, data));
            Assert.Equal(data, Text("txt_data"));
            // The output name is the data file's base name plus "_code", joined with a backslash
            // rather than Path.Combine: grav.dat in dir gives dir\grav_code.dat.
            Assert.Equal(dir + "\\grav_code.dat", Text("txt_out"));

            // Choose with null types no name, so the folder accepted is the one the dialog starts
            // in, which is made the maps folder here.
            Environment.CurrentDirectory = Path.Combine(dir, "maps");
            Click("btn_shp", dialog => Choose(dialog, null));
            Assert.Equal(Path.Combine(dir, "maps"), Text("txt_shp"));

            string output = Path.Combine(dir, "result.dat");
            Click("btn_out", dialog => Choose(dialog, output));
            Assert.Equal(output, Text("txt_out"));
        }

        [Fact]
        public void ExitClosesTheConnectionAndTheWindow()
        {
            // The reference is kept so it can still be checked after the form is disposed.
            var conn = Connection(form);
            Click("btn_cancel");
            Assert.True(form.IsDisposed);
            Assert.Equal(ConnectionState.Closed, conn.State);
        }

        [Fact]
        public void FindCodeTagsPointsAndWritesThemByPointNumber()
        {
            // Expected map names lose the "_p" suffix, an apostrophe becomes a space, and area 2's
            // empty code gives the same "" "" "" as a point outside every map (100,100).
            WriteMap("MAPA_p", Area("1", "K1", "Rock's sand", Box(0, 0, 10, 10)), Area("2", "", "No code", Box(20, 0, 30, 10)));
            WriteMap("MAPB_p", Area("3", "K2", "Clay", Box(40, 0, 50, 10)));
            // The header line is skipped, fields may be split by spaces or commas, and output is
            // sorted by point number, not input order.
            var messages = FindCode(
                "x y point",
                "45.5 5 4",
                "5,5,2",
                "100 100 3",
                "25 5 1");

            Assert.Equal(new[] { "Code for data are saved" }, messages);
            Assert.Equal(new[]
            {
                "      25.000        5.000          1 \"\" \"\" \"\"",
                "       5.000        5.000          2 \"MAPA\" \"K1\" \"Rock s sand\"",
                "     100.000      100.000          3 \"\" \"\" \"\"",
                "      45.500        5.000          4 \"MAPB\" \"K2\" \"Clay\"",
            }, Output());
            // One step per map file: two shapefiles give 2 and "Map 2 of 2".
            Assert.Equal(2, ((ProgressBar)form.Controls["progressBar1"]).Value);
            Assert.Equal("Map 2 of 2", Text("label3"));
        }

        [Fact]
        public void FindCodeCountsTheRightEdgeAndEveryPartOfAPolygon()
        {
            // One area of two boxes, x 0–10 and 20–30: a point on the right edge (10,5) counts,
            // the left edge (0,5) does not, and (25,5) is found in the second part.
            WriteMap("MAPA_p", Area("1", "K1", "Sand", Box(0, 0, 10, 10), Box(20, 0, 30, 10)));
            FindCode("10 5 1", "0 5 2", "25 5 3");

            Assert.Equal(new[]
            {
                "      10.000        5.000          1 \"MAPA\" \"K1\" \"Sand\"",
                "       0.000        5.000          2 \"\" \"\" \"\"",
                "      25.000        5.000          3 \"MAPA\" \"K1\" \"Sand\"",
            }, Output());
        }

        [Fact]
        public void FindCodeWritesNothingAfterARepeatedPoint()
        {
            WriteMap("MAPA_p", Area("1", "K1", "Sand", Box(0, 0, 10, 10)));
            // Point 3 repeats point 1's coordinates under a different number. The single message
            // must carry SQLite's UNIQUE wording, and out.dat must not exist.
            var messages = FindCode("5 5 1", "6 6 2", "5 5 3", "7 7 4");

            Assert.StartsWith("Error - ", messages.Single());
            Assert.Contains("UNIQUE", messages[0]);
            Assert.False(File.Exists(Path.Combine(dir, "out.dat")));
        }

        [Fact]
        public void LegendReplacesCodesOfItsPolygonsAndItsLastRecordWins()
        {
            string legend = Path.Combine(dir, "legend.dbf");
            var fields = new List<DbfField>();
            fields.AddCharacterField("IDSRF", 10);
            fields.AddCharacterField("POPIS", 40);
            fields.AddCharacterField("IN_TL", 10);
            using (var writer = new DbfWriter(legend, fields, null))
            {
                // Both records have IDSRF "1"; the expected output takes U1 and "Unified sand"
                // from the second, while area 2, absent from the legend, keeps K2 and Clay.
                writer.Write(new Dictionary<string, object> { { "IDSRF", "1" }, { "POPIS", "Old sand" }, { "IN_TL", "U0" } });
                writer.Write(new Dictionary<string, object> { { "IDSRF", "1" }, { "POPIS", "Unified sand" }, { "IN_TL", "U1" } });
            }
            Click("btn_legenda", dialog => Choose(dialog, legend));
            Assert.Equal(legend, Text("txt_legenda"));

            WriteMap("MAPA_p", Area("1", "K1", "Sand", Box(0, 0, 10, 10)), Area("2", "K2", "Clay", Box(20, 0, 30, 10)));
            FindCode("5 5 1", "25 5 2");

            Assert.Equal(new[]
            {
                "       5.000        5.000          1 \"MAPA\" \"U1\" \"Unified sand\"",
                "      25.000        5.000          2 \"MAPA\" \"K2\" \"Clay\"",
            }, Output());
        }

        private static SQLiteConnection Connection(Form1 shown)
        {
            // The private conn field is read by reflection, since Form1 does not expose it.
            return (SQLiteConnection)typeof(Form1).GetField("conn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown);
        }

        private string Text(string control) => form.Controls[control].Text;

        /// <summary>
        /// Clicks a button of the form; a file or folder dialog that it opens is handed to
        /// <paramref name="answer"/>, and the text of each message box is returned.
        /// </summary>
        private List<string> Click(string button, Action<Form> answer = null)
        {
            var messages = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The answered set stops a dialog that is still closing from being handled on a
                // later tick.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible && !answered.Contains(f));
                if (dialog == null) return;
                answered.Add(dialog);
                // Only message-box forms carry a private msgbox_text field, so any other form is
                // treated as a file or folder dialog.
                var text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null) messages.Add((string)text.GetValue(dialog));
                else answer(dialog);
                // Message boxes are closed here; a dialog already closed by answer is left alone.
                if (dialog.Visible) dialog.Close();
            };
            timer.Start();
            try
            {
                ((Button)form.Controls[button]).PerformClick();
            }
            finally
            {
                // PerformClick returns only after every modal dialog has closed, and disposing in
                // finally keeps the timer from firing into later tests if the click throws.
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// Types <paramref name="path"/> as the file name, if any, and presses Open, Save or OK.
        /// </summary>
        private static void Choose(Form dialog, string path)
        {
            if (path != null)
            {
                // The exact ComboBox type with DropDown style singles out the file-name box, and
                // Single fails the test if there is not exactly one.
                dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            }
            // Open, Save and OK cover the open, save and folder dialogs.
            dialog.Controls.OfType<Button>().Single(b => new[] { "Open", "Save", "OK" }.Contains(b.Text)).PerformClick();
        }

        private List<string> FindCode(params string[] lines)
        {
            // Every call rewrites grav.dat and sets the paths directly, bypassing dialogs, while
            // txt_legenda keeps whatever a test chose.
            File.WriteAllLines(Path.Combine(dir, "grav.dat"), lines);
            form.Controls["txt_data"].Text = Path.Combine(dir, "grav.dat");
            form.Controls["txt_shp"].Text = Path.Combine(dir, "maps");
            form.Controls["txt_out"].Text = Path.Combine(dir, "out.dat");
            // No answer is passed, so only message boxes are expected.
            return Click("btn_find");
        }

        private string[] Output() => File.ReadAllLines(Path.Combine(dir, "out.dat"));

        private void WriteMap(string name, params IFeature[] areas)
        {
            EsriShapefile.WriteAllFeatures(areas, Path.Combine(dir, "maps", name + ".shp"));
        }

        private static IFeature Area(string idsrf, string idvmp, string nazov, params Polygon[] parts)
        {
            // Going by the expected output, IDVMP is the code and NAZOV the name that Form1 writes
            // for a point.
            return new Feature(new MultiPolygon(parts), new AttributesTable { { "IDSRF", idsrf }, { "IDVMP", idvmp }, { "NAZOV", nazov } });
        }

        private static Polygon Box(double x0, double y0, double x1, double y1)
        {
            // The ring is closed (last point equals first) and runs clockwise, the order
            // shapefiles use for outer rings.
            return new Polygon(new LinearRing(new[] { new Coordinate(x0, y0), new Coordinate(x0, y1), new Coordinate(x1, y1), new Coordinate(x1, y0), new Coordinate(x0, y0) }));
        }
    }
}
