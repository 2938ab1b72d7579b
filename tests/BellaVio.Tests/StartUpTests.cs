/*
 * Checks that Initialize writes the version banner to the active editor and sets
 * StartUp_Class_1.license, and that with no active document it still sets the licence.
 */
using Autodesk.AutoCAD.ApplicationServices;
using BellaVio;
using PELREDEX_AutoCAD;
using StringData;
using Xunit;

// The host's state (active document, system variables) is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartUpTests
{
    [Fact]
    public void InitializeWritesTheBannerOnlyWithAnOpenDocument()
    {
        Program.OpenDrawing();
        new StartUp_Class_0().Initialize();
        Assert.Equal(StringTable.GetString0() + "BellaVio" + StringTable.GetString1() + "1.0.0.0" + StringTable.GetString2() + "BellaVio" + StringTable.GetString3(), Commons1.ThisEditor().Text.ToString());
        Assert.NotNull(StartUp_Class_1.license);

        // No document and a cleared licence: Initialize must set it again with no editor to write
        // to.
        Application.DocumentManager.MdiActiveDocument = null;
        StartUp_Class_1.license = null;
        new StartUp_Class_0().Initialize();
        Assert.NotNull(StartUp_Class_1.license);
    }
}
