/*
 * AutoCAD calls Initialize when it loads this extension; it patches the current domain for the
 * executing assembly, then runs StartUp_Class_1.Init.
 */
using LoadAssemblies = LoadSharedAssemblies;

namespace BellaVio
{

public class StartUp_Class_0 : Autodesk.AutoCAD.Runtime.IExtensionApplication
{
	public void Initialize()
	{
		LoadAssemblies.LoadSharedDlls.Patch(System.AppDomain.CurrentDomain, System.Reflection.Assembly.GetExecutingAssembly());
		StartUp_Class_1.Init();
	}

	public void Terminate()
	{
		
	}
}
}
