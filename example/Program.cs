// Plays AutoCAD's part and no more: opens a drawing, loads BellaVio.dll as the host does, and
// calls its LISP functions as (l+IsXClipBlock ename) and (l+XClipClean ename boundary T) would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

public static class Program
{
    /// <summary>
    /// Type codes put on TypedValue: the first marks an entity name argument, the second the LISP T
    /// used for true, both in arguments and in results.
    /// </summary>
    public const short RTENAME = 5006, RTT = 5021;

    public static void Main()
    {
        var drawing = OpenDrawing();
        // Loaded from the executable's own folder, so BellaVio.dll has to sit beside it.
        var plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BellaVio.dll"));
        // First throws if no type implements IExtensionApplication; Initialize runs before the
        // LISP table is built, as on a host load.
        var start = plugin.GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
        ((IExtensionApplication)Activator.CreateInstance(start)).Initialize();
        PrintCommandLine();
        // Only public methods are found, and the Invoke(null) below needs them static; two methods
        // with one GlobalName make ToDictionary throw.
        var lisp = plugin.GetTypes().SelectMany(t => t.GetMethods()).Where(m => m.IsDefined(typeof(LispFunctionAttribute)))
            .ToDictionary(m => m.GetCustomAttribute<LispFunctionAttribute>().GlobalName);

        void Call(string call, string name, params object[] args)
        {
            // Any argument that is not an ObjectId becomes a bare RTT value, so (clipped,
            // boundary, true) gives [RTENAME clipped, RTENAME boundary, RTT].
            var result = lisp[name].Invoke(null, new object[] { new ResultBuffer(args.Select(a => a is ObjectId ? new TypedValue(RTENAME, a) : new TypedValue(RTT)).ToArray()) });
            // A TypedValue coded RTT or a boxed true prints T; false, a nil TypedValue and
            // anything else print nil.
            Console.WriteLine(call + " -> " + (result is TypedValue value && value.TypeCode == RTT || result is true ? "T" : "nil"));
            PrintCommandLine();
        }
        Call("(l+IsXClipBlock clipped)", "l+IsXClipBlock", drawing.Clipped);
        Call("(l+IsXClipBlock plain)", "l+IsXClipBlock", drawing.Plain);
        Call("(l+XClipClean clipped boundary T)", "l+XClipClean", drawing.Clipped, drawing.Boundary, true);
    }

    static void PrintCommandLine()
    {
        var commandLine = Application.DocumentManager.MdiActiveDocument.Editor.Text;
        if (commandLine.Length > 0)
            Console.WriteLine(commandLine.ToString().Trim());
        // Cleared so each print shows only what the latest step wrote.
        commandLine.Clear();
    }

    /// <summary>
    /// Makes the active document an AutoCAD 2024 drawing with two references to a block of two
    /// lines, one clipped as XCLIP stores it, and a closed square polyline over part of that one.
    /// </summary>
    public static (ObjectId Clipped, ObjectId Plain, ObjectId Boundary) OpenDrawing()
    {
        var db = new Database();
        Application.DocumentManager.MdiActiveDocument = new Document(db);
        Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("ACADVER", "24.3s (LMS Tech)");
        using (var tr = db.TransactionManager.StartTransaction())
        {
            var block = new BlockTableRecord();
            var blockId = db.AddDBObject(block);
            block.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(10, 10, 0)));
            block.AppendEntity(new Line(new Point3d(0, 10, 0), new Point3d(10, 0, 0)));
            var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
            var clipped = new BlockReference(new Point3d(100, 100, 0), blockId);
            // AppendEntity gives the reference its Database, which CreateExtensionDictionary needs
            // next.
            space.AppendEntity(clipped);
            clipped.CreateExtensionDictionary();
            var filters = new DBDictionary();
            ((DBDictionary)tr.GetObject(clipped.ExtensionDictionary, OpenMode.ForWrite)).SetAt("ACAD_FILTER", filters);
            // Must follow the SetAt above: that call is what gives filters a Database for this
            // SetAt to add SPATIAL to.
            filters.SetAt("SPATIAL", new SpatialFilter());
            var boundary = new Polyline { Closed = true };
            // The square spans 95 to 105 around the insertion point (100, 100), so the first line,
            // placed from (100, 100) to (110, 110), lies inside it only from (100, 100) to (105,
            // 105).
            foreach (var corner in new[] { new Point2d(95, 95), new Point2d(105, 95), new Point2d(105, 105), new Point2d(95, 105) })
                boundary.AddVertexAt(boundary.NumberOfVertices, corner, 0, 0, 0);
            var ids = (clipped.Id, space.AppendEntity(new BlockReference(new Point3d(200, 0, 0), blockId)), space.AppendEntity(boundary));
            // Commit pops the transaction, so the using block's own Dispose finds it no longer on
            // top and does nothing.
            tr.Commit();
            return ids;
        }
    }
}
