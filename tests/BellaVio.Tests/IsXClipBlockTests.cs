/*
 * Checks lspIsXClipBlock against fresh drawings from Program.OpenDrawing: a clipped reference
 * gives T, the plain one nil, and the asserts below pin which argument is read and which messages
 * are written.
 */
using Autodesk.AutoCAD.DatabaseServices;
using BellaVio;
using PELREDEX_AutoCAD;
using StringData;
using Xunit;

public class IsXClipBlockTests
{
    /// <summary>
    /// The cast throws if the function returns anything but a TypedValue; only the RTT code counts
    /// as true.
    /// </summary>
    static bool IsXClipBlock(params TypedValue[] args) => ((TypedValue)md_XClipClean_Commands.lspIsXClipBlock(new ResultBuffer(args))).TypeCode == Program.RTT;

    static TypedValue Ename(ObjectId id) => new TypedValue(Program.RTENAME, id);

    [Fact]
    public void TellsAClippedBlockFromAPlainOne()
    {
        var drawing = Program.OpenDrawing();
        Assert.True(IsXClipBlock(Ename(drawing.Clipped)));
        Assert.False(IsXClipBlock(Ename(drawing.Plain)));
    }

    [Fact]
    public void OnlyTheFirstBlockWithAFilterOutsideAnXrefCounts()
    {
        var drawing = Program.OpenDrawing();
        var text = new TypedValue((int)md_XClipClean_Commands.LispDataType.Text, "x");
        // Text ahead of the clipped name still gives T, while the plain name ahead of it gives
        // nil, so the first entity name decides.
        Assert.True(IsXClipBlock(text, Ename(drawing.Clipped)));
        Assert.False(IsXClipBlock(text));
        Assert.False(IsXClipBlock(Ename(drawing.Plain), Ename(drawing.Clipped)));

        Assert.False(IsXClipBlock(Ename(drawing.Boundary)));
        // A non-block entity gives nil and a message beginning with GetString12.
        Assert.StartsWith(StringTable.GetString12(), Commons1.ThisEditor().Text.ToString());

        using (var tr = Commons1.NewTrans(null))
        {
            var plain = (BlockReference)tr.GetObject(drawing.Plain, OpenMode.ForWrite);
            plain.CreateExtensionDictionary();
            ((DBDictionary)tr.GetObject(plain.ExtensionDictionary, OpenMode.ForWrite)).SetAt("OTHER", new DBDictionary());
            tr.Commit();
        }
        // An extension dictionary without ACAD_FILTER is not enough.
        Assert.False(IsXClipBlock(Ename(drawing.Plain)));

        using (var tr = Commons1.NewTrans(null))
        {
            var clipped = (BlockReference)tr.GetObject(drawing.Clipped, OpenMode.ForRead);
            ((BlockTableRecord)tr.GetObject(clipped.BlockTableRecord, OpenMode.ForWrite)).IsFromExternalReference = true;
            tr.Commit();
        }
        // Cleared so the Equal below sees only the message for the reference whose block is now an
        // external reference.
        Commons1.ThisEditor().Text.Clear();
        Assert.False(IsXClipBlock(Ename(drawing.Clipped)));
        Assert.Equal(StringTable.GetString16(), Commons1.ThisEditor().Text.ToString());
    }
}
