// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls.
// The program names the Steema.TeeChart.Tools namespace only in using directives and calls no
// type of it; a namespace exists in an assembly only through a type, so this one holds it.
namespace Steema.TeeChart.Tools
{
	internal static class ToolsNamespace
	{
	}
}
