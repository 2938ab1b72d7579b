// Small working replacement for the helper library PELREDEX_AutoCAD, which cannot be had here:
// only the members that BellaVio calls, written from those calls.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Clipper2Lib;

namespace PELREDEX_AutoCAD
{
    public static class Commons1
    {
        public static void Activate(string key) { }

        public static Document ThisDocument() => Application.DocumentManager.MdiActiveDocument;

        public static Editor ThisEditor() => ThisDocument()?.Editor;

        public static Database ThisDatabase() => ThisDocument()?.Database;

        /// <summary>Starts a transaction on db, or on the active document's database when db is null.</summary>
        public static Transaction NewTrans(Database db) => (db ?? ThisDatabase()).TransactionManager.StartTransaction();
    }

    public static class Commons2
    {
        public static void Activate(string key) { }
    }

    /// <summary>A drawing's database with the transaction that its objects are opened in.</summary>
    public class AcadDrawing
    {
        public AcadDrawing(Database database, Transaction transaction)
        {
            Database = database;
            Transaction = transaction;
        }

        public Database Database { get; }
        public Transaction Transaction { get; }
    }
}

namespace PELREDEX_AutoCAD.Geometry
{
    public static class Geo1
    {
        public static void Activate(string key) { }
    }

    public static class GeoTrimWindow
    {
        /// <summary>
        /// Clips the lines and polyline segments of each block reference, placed at its position,
        /// to the closed boundary through points. Returns the pieces inside as new Lines, not yet
        /// stored in the drawing.
        /// </summary>
        public static List<Line> TrimWindow(List<Point3d> points, ObjectId[] ids, AcadDrawing drawing)
        {
            var clipper = new ClipperD(6);
            clipper.AddClip(new PathsD { new PathD(points.Select(p => new PointD(p.X, p.Y))) });
            foreach (var id in ids)
            {
                var reference = (BlockReference)drawing.Transaction.GetObject(id, OpenMode.ForRead);
                var record = (BlockTableRecord)drawing.Transaction.GetObject(reference.BlockTableRecord, OpenMode.ForRead);
                foreach (var entityId in record)
                {
                    var vertices = new List<Point3d>();
                    var entity = drawing.Transaction.GetObject(entityId, OpenMode.ForRead);
                    if (entity is Line line)
                        vertices.AddRange(new[] { line.StartPoint, line.EndPoint });
                    else if (entity is Polyline pline)
                        vertices.AddRange(Enumerable.Range(0, pline.NumberOfVertices + (pline.Closed ? 1 : 0)).Select(i => pline.GetPoint3dAt(i % pline.NumberOfVertices)));
                    for (int i = 1; i < vertices.Count; i++)
                        clipper.AddOpenSubject(new PathsD { new PathD { new PointD(vertices[i - 1].X + reference.Position.X, vertices[i - 1].Y + reference.Position.Y), new PointD(vertices[i].X + reference.Position.X, vertices[i].Y + reference.Position.Y) } });
                }
            }
            var closed = new PathsD();
            var open = new PathsD();
            clipper.Execute(ClipType.Intersection, FillRule.NonZero, closed, open);
            return open.SelectMany(path => path.Skip(1).Select((p, i) => new Line(new Point3d(path[i].x, path[i].y, 0), new Point3d(p.x, p.y, 0)))).ToList();
        }

        /// <summary>
        /// Appends the pieces to the current space through the drawing's transaction. With
        /// copyClip, asks the host to copy them to the clipboard with position as the base point.
        /// </summary>
        public static void TrimWindow_CollectResult(List<Line> result, Point3d basePoint, AcadDrawing drawing, Point3d point, bool copyClip, bool createBlock, Point3d position)
        {
            var space = (BlockTableRecord)drawing.Transaction.GetObject(drawing.Database.CurrentSpaceId, OpenMode.ForWrite);
            var ids = result.Select(space.AppendEntity).ToArray();
            if (copyClip)
            {
                Commons1.ThisEditor().SetImpliedSelection(ids);
                Commons1.ThisDocument().SendStringToExecute(string.Format(CultureInfo.InvariantCulture, "_.COPYBASE {0},{1},{2} ", position.X, position.Y, position.Z), true, false, false);
            }
        }
    }
}
