// Stand-in for the Catfood.Shapefile library, which NuGet does not serve here: only the members
// that Form1 calls. Reading is handed on to NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace Catfood.Shapefile
{
    public enum ShapeType { Other, Polygon }

    public struct PointD
    {
        public double X;
        public double Y;
    }

    public class Shape
    {
        public ShapeType Type { get; protected set; }
    }

    public class ShapePolygon : Shape
    {
        private readonly Dictionary<string, string> metadata;

        public ShapePolygon(Geometry polygons, Dictionary<string, string> metadata)
        {
            Type = ShapeType.Polygon;
            this.metadata = metadata;
            // One ring a part: each polygon's shell, then its holes, closed as stored.
            foreach (Polygon polygon in Enumerable.Range(0, polygons.NumGeometries).Select(polygons.GetGeometryN))
            {
                foreach (LineString ring in new[] { polygon.ExteriorRing }.Concat(polygon.InteriorRings))
                {
                    Parts.Add(ring.Coordinates.Select(c => new PointD { X = c.X, Y = c.Y }).ToArray());
                }
            }
        }

        public List<PointD[]> Parts { get; } = new List<PointD[]>();

        /// <summary>
        /// The record's attribute from the .dbf, whatever the case of its name; "" if it has none.
        /// </summary>
        public string GetMetadata(string name)
        {
            string value;
            return metadata.TryGetValue(name, out value) ? value : "";
        }
    }

    public class Shapefile : IEnumerable<Shape>, IDisposable
    {
        private readonly ShapefileReader reader;

        public Shapefile(string path)
        {
            reader = EsriShapefile.OpenRead(path);
        }

        public IEnumerator<Shape> GetEnumerator()
        {
            while (reader.Read())
            {
                Geometry geometry = reader.Geometry;
                if (!(geometry is IPolygonal) || geometry.IsEmpty)
                {
                    yield return new Shape();
                    continue;
                }
                var metadata = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var field in reader.Fields)
                {
                    metadata[field.Name] = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
                }
                yield return new ShapePolygon(geometry, metadata);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
