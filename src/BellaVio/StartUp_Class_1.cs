/*
 * Sets the plugin up when it loads: it activates the helper modules with one shared string, builds
 * the license object that the command code reads from a static field, and prints the product name,
 * version and company when a drawing is open. ActivateModules runs first inside Init, so license
 * is set before any command can read it.
 */
using CADUtils = PELREDEX_AutoCAD;
using FENROTORUtils = Toolbox;
using FENROTOR_Key = AlviRio;

namespace BellaVio
{

public class StartUp_Class_1
{
	/// <summary>
	/// Set by ActivateModules and read by XClipClean on every call.
	/// </summary>
	internal static FENROTOR_Key.License license;

	public static void Terminate()
	{
		
	}

	public static void Init()
	{
		ActivateModules();
		
		// The banner is written only when there is a current document.
		if (CADUtils.Commons1.ThisDocument() != null)
		{
			WriteProductInfo();	
		}
	}

	internal static void WriteProductInfo()
	{
		// Assembly information is rebuilt for each of the three values; the fixed strings are
		// placed around them.
		CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString0() + GetAssemblyInfo().ProductName + StringData.StringTable.GetString1() + GetAssemblyInfo().Version.ToString() + StringData.StringTable.GetString2() + GetAssemblyInfo().CompanyName + StringData.StringTable.GetString3());
	}

	internal static void ActivateModules()
	{
		
		FENROTORUtils.Commons1.Activate(StringData.StringTable.GetString4());
		CADUtils.Commons1.Activate(StringData.StringTable.GetString4());
		CADUtils.Commons2.Activate(StringData.StringTable.GetString4());
		CADUtils.Geometry.Geo1.Activate(StringData.StringTable.GetString4());
		
		// The options carry the plugin folder, the assembly's product name and version, and the
		// AutoCAD COM application object, with trial time counted in minutes.
		license = FENROTOR_Key.License.NewLicense(new FENROTOR_Key.LicenseOptions(){AppPath = My.MyProject.Application.Info.DirectoryPath, iCode = StringData.StringTable.GetString5(), ProductName = GetAssemblyInfo().ProductName, ProductVersion = GetAssemblyInfo().Version, AcadAppCOM = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication, SpecialKey = StringData.StringTable.GetString6(), TrialMode = FENROTOR_Key.License.TrialMode.MinutesBased}, StringData.StringTable.GetString4());
	}

	internal static Microsoft.VisualBasic.ApplicationServices.AssemblyInfo GetAssemblyInfo()
	{
		return new Microsoft.VisualBasic.ApplicationServices.AssemblyInfo(System.Reflection.Assembly.GetExecutingAssembly());
	}
}
}
