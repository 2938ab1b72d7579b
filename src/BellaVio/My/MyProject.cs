namespace BellaVio.My
{
/// <summary>
/// What the VB compiler makes for a class library's My.Application.
/// </summary>
[Microsoft.VisualBasic.HideModuleName()]
internal static class MyProject
{
	internal static Microsoft.VisualBasic.ApplicationServices.ApplicationBase Application { get; } = new Microsoft.VisualBasic.ApplicationServices.ApplicationBase();
}
}
