/*
 * Control contract: Start takes both port names, a variable manager, a driver and a base path;
 * members expose before and after step events, the current StepsEnum step, a working flag and both
 * ports.
 */
using System.Windows.Forms;

using MpxProUploadFW.Steps;
using CommissioningCommon;
using IDriver;

using File2CFHelper;      

namespace MpxProUploadFW
{
	public interface IUploadFWControl
	{
		void Start(string comPortRS485, string comPortTLAN, IVarManager varManager, IDriver.IDriver driver, string basePath2CF);

		event UploadFWControl.OnStepDelegate OnBeforeStep;
		event UploadFWControl.OnStepDelegate OnAfterStep;

		Steps.StepsEnum CurrentStep{get;}
		bool Working { get; }
        string PortRS485 { get; set; }
        string PortTLan { get; set; }
	}
}
