/*
 * Drives lspXClipClean and its helpers after Initialize on drawings from Program.OpenDrawing,
 * checking return values, command-line text and message-box captions; boxes are closed by a timer
 * so the modal calls return.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using BellaVio;
using PELREDEX_AutoCAD;
using StringData;
using Xunit;
using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

public class XClipCleanTests
{
    static object XClipClean(params TypedValue[] args) => md_XClipClean_Commands.lspXClipClean(new ResultBuffer(args));

    static TypedValue Ename(ObjectId id) => new TypedValue(Program.RTENAME, id);

    /// <summary>Starts a timer that closes the next box shown; the result tells the box's caption.</summary>
    static Func<string> CloseNextBox()
    {
        string caption = null;
        // A Windows Forms timer ticks only on a running message loop, which the modal box
        // supplies, so it fires while the call under test is blocked.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            foreach (var box in Application.OpenForms.Cast<Form>().ToList())
            {
                caption = box.Text;
                box.Close();
                // Stops once a tick finds any form; if several were open, caption holds the last
                // one closed.
                timer.Stop();
            }
        };
        timer.Start();
        return () => caption;
    }

    [Fact]
    public void TheLicenceRefusalLeavesTheBlock()
    {
        var drawing = Program.OpenDrawing();
        new StartUp_Class_0().Initialize();
        Commons1.ThisEditor().Text.Clear();
        // Even with T, the always-refusing licence stub gives nil, GetString10 and a reference
        // that is not erased.
        var result = (TypedValue)XClipClean(Ename(drawing.Clipped), Ename(drawing.Boundary), new TypedValue(Program.RTT));
        Assert.Equal((short)md_XClipClean_Commands.LispDataType.Nil, result.TypeCode);
        Assert.Equal(StringTable.GetString10(), Commons1.ThisEditor().Text.ToString());
        using (var tr = Commons1.NewTrans(null))
            Assert.False(tr.GetObject(drawing.Clipped, OpenMode.ForRead).IsErased);
    }

    [Fact]
    public void NewerVersionsAndMissingArgumentsGiveNoTrim()
    {
        var drawing = Program.OpenDrawing();
        new StartUp_Class_0().Initialize();
        // Without the T argument the result is nil as well.
        Assert.Equal((short)md_XClipClean_Commands.LispDataType.Nil, ((TypedValue)XClipClean(Ename(drawing.Clipped), Ename(drawing.Boundary))).TypeCode);

        CoreApplication.SetSystemVariable("ACADVER", "26.0");
        var caption = CloseNextBox();
        // With ACADVER at 26.0 the call returns false instead of a TypedValue and shows a box
        // captioned GetString15.
        Assert.Equal(false, XClipClean(null));
        Assert.Equal(StringTable.GetString15(), caption());
    }

    [Fact]
    public void ValidCadVersionAllowsUpTo25()
    {
        // ACADVER is shared host state, so each case sets it itself.
        CoreApplication.SetSystemVariable("ACADVER", "24.3s (LMS Tech)");
        Assert.True(md_XClipClean_Commands.ValidCadVersion(25));
        CoreApplication.SetSystemVariable("ACADVER", "26.0");
        Assert.False(md_XClipClean_Commands.ValidCadVersion(25));

        var culture = CultureInfo.CurrentCulture;
        // Under de-DE, where the decimal separator is a comma, 24.3s must still pass; finally
        // restores the culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            CoreApplication.SetSystemVariable("ACADVER", "24.3s (LMS Tech)");
            Assert.True(md_XClipClean_Commands.ValidCadVersion(25));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void MessageBoxShowWritesAndShowsTheMessage()
    {
        Program.OpenDrawing();
        var caption = CloseNextBox();
        md_XClipClean_Commands.MessageBoxShow("message");
        Assert.Equal(StringTable.GetString8() + "message", Commons1.ThisEditor().Text.ToString());
        Assert.Equal(BellaVio.My.MyProject.Application.Info.ProductName, caption());
    }
}
