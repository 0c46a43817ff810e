/*
 * Edit controllers share this contract: Initialize with a form and a DataEditController returns a
 * bool, and two read-only flags sit next to it.
 */
using System.Windows.Forms;


namespace MiraTo.M3DApp.Edit
{
	public interface IEditController
	{ 
		bool Initialize(Form form, DataEditController dataEditController);
		void Uninitialize();

		bool ModelessDialog { get; }
		bool IsNeedFreezeDocument { get; }
	}
}
