// Plain stand-in for AutoCAD's .NET API: the host program, which cannot run here. It holds only
// what BellaVio, the other stubs, the example and the tests use, named as AutoCAD names it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        /// <summary>Stands for the host's COM application object.</summary>
        public static object AcadApplication { get; } = new object();
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public class Document
    {
        public Document(Database database) { Database = database; }
        public Database Database { get; }
        public EditorInput.Editor Editor { get; } = new EditorInput.Editor();
        /// <summary>The command strings the document was asked to run, in order.</summary>
        public List<string> Executed { get; } = new List<string>();
        /// <summary>
        /// Only records the command, unlike AutoCAD, which queues it to run in the document.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => Executed.Add(command);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public static object GetSystemVariable(string name) => variables.TryGetValue(name, out var value) ? value : null;
        /// <summary>
        /// Stores any name, ACADVER included, where AutoCAD keeps ACADVER read-only.
        /// </summary>
        public static void SetSystemVariable(string name, object value) => variables[name] = value;
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        /// <summary>The command line's text, as written so far.</summary>
        public StringBuilder Text { get; } = new StringBuilder();
        public void WriteMessage(string message) => Text.Append(message);
        /// <summary>
        /// Empty here; AutoCAD makes these objects the pickfirst selection.
        /// </summary>
        public void SetImpliedSelection(ObjectId[] selectedObjects) { }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public struct ObjectId
    {
        internal ObjectId(DBObject target) { Target = target; }
        internal DBObject Target { get; }
        public static ObjectId Null => default(ObjectId);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Target == b.Target;
        public static bool operator !=(ObjectId a, ObjectId b) => a.Target != b.Target;
        public override bool Equals(object obj) => obj is ObjectId id && id == this;
        public override int GetHashCode() => Target?.GetHashCode() ?? 0;
    }

    /// <summary>A drawing: its objects, its transactions, and the space that new entities go to.</summary>
    public class Database
    {
        public Database() { CurrentSpaceId = AddDBObject(new BlockTableRecord()); }
        public ObjectId CurrentSpaceId { get; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();

        public ObjectId AddDBObject(DBObject obj)
        {
            obj.Database = this;
            return obj.Id = new ObjectId(obj);
        }
    }

    public class TransactionManager
    {
        internal readonly Stack<Transaction> Open = new Stack<Transaction>();
        public Transaction TopTransaction => Open.Count > 0 ? Open.Peek() : null;

        public Transaction StartTransaction()
        {
            Open.Push(new Transaction(this));
            return Open.Peek();
        }
    }

    /// <summary>
    /// Disposed without Commit, it undoes the changes made under it; committed inside another
    /// transaction, it hands them to that one.
    /// </summary>
    public class Transaction : IDisposable
    {
        readonly TransactionManager manager;
        readonly List<DBObject> openedForWrite = new List<DBObject>();
        internal readonly List<Action> Undo = new List<Action>();
        bool committed;

        internal Transaction(TransactionManager manager) { this.manager = manager; }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            var obj = id.Target ?? throw new ArgumentException("eNullObjectId");
            if (obj.IsErased && !openErased)
                throw new InvalidOperationException("eWasErased");
            if (mode == OpenMode.ForWrite)
            {
                obj.IsWriteEnabled = true;
                openedForWrite.Add(obj);
            }
            return obj;
        }

        public void Commit()
        {
            committed = true;
            Dispose();
        }

        /// <summary>
        /// Aborting undoes only erasures and appended entities, the only changes this stub records;
        /// other changes, such as IsFromExternalReference, stay, while AutoCAD rolls back every
        /// change.
        /// </summary>
        public void Dispose()
        {
            if (manager.TopTransaction != this)
                return;
            manager.Open.Pop();
            openedForWrite.ForEach(obj => obj.IsWriteEnabled = false);
            if (committed)
                manager.TopTransaction?.Undo.AddRange(Undo);
            else
                Enumerable.Reverse(Undo).ToList().ForEach(undo => undo());
        }
    }

    public abstract class DBObject
    {
        public ObjectId Id { get; internal set; }
        public Database Database { get; internal set; }
        public bool IsWriteEnabled { get; internal set; }
        public bool IsErased { get; private set; }
        public ObjectId ExtensionDictionary { get; private set; }

        public void CreateExtensionDictionary() => ExtensionDictionary = Database.AddDBObject(new DBDictionary());

        public void Erase()
        {
            if (!IsWriteEnabled)
                throw new InvalidOperationException("eNotOpenForWrite");
            IsErased = true;
            Database.TransactionManager.TopTransaction?.Undo.Add(() => IsErased = false);
        }
    }

    /// <summary>Nothing reads the extents, so the stand-in keeps none.</summary>
    public struct Extents3d { }

    public abstract class Entity : DBObject
    {
        public Extents3d GeometricExtents => default(Extents3d);
    }

    public class Line : Entity
    {
        public Line(Point3d startPoint, Point3d endPoint) { StartPoint = startPoint; EndPoint = endPoint; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
    }

    public class Polyline : Entity
    {
        readonly List<Point3d> vertices = new List<Point3d>();
        public bool Closed { get; set; }
        public int NumberOfVertices => vertices.Count;
        /// <summary>
        /// Bulge and widths are dropped, so arc segments come out straight, unlike AutoCAD, which
        /// keeps them per vertex.
        /// </summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) => vertices.Insert(index, new Point3d(pt.X, pt.Y, 0));
        public Point3d GetPoint3dAt(int index) => vertices[index];
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; }
        public ObjectId BlockTableRecord { get; }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        readonly List<ObjectId> entities = new List<ObjectId>();
        public bool IsFromExternalReference { get; set; }

        /// <summary>
        /// No check that the record is open for write, where AutoCAD throws eNotOpenForWrite.
        /// </summary>
        public ObjectId AppendEntity(Entity entity)
        {
            var id = Database.AddDBObject(entity);
            entities.Add(id);
            Database.TransactionManager.TopTransaction?.Undo.Add(() => entities.Remove(id));
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key) { Key = key; }
        public string Key { get; }
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        readonly Dictionary<string, ObjectId> entries = new Dictionary<string, ObjectId>();

        public ObjectId SetAt(string searchKey, DBObject newValue) => entries[searchKey] = Database.AddDBObject(newValue);

        /// <summary>Throws for a missing key, as AutoCAD does.</summary>
        public ObjectId GetAt(string entryName) => entries[entryName];

        public IEnumerator<DBDictionaryEntry> GetEnumerator() => entries.Keys.Select(key => new DBDictionaryEntry(key)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ResultBuffer
    {
        readonly TypedValue[] values;
        public ResultBuffer(params TypedValue[] values) { this.values = values; }
        public TypedValue[] AsArray() => (TypedValue[])values.Clone();
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    /// <summary>What AutoCAD's XCLIP stores under SPATIAL; its boundary is not kept here.</summary>
    public class SpatialFilter : DBObject { }
}
