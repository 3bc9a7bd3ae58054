using System.Collections.Generic;
using System.Threading;
using Bbpos.BBDevice.ClassicDesktop;

namespace QBPayments.EMVParameterDownload
{
    /// <summary>
    /// The parameter update's view of the reader's events: what each step reported, and a signal when it is done. A
    /// step that completes frees the reader for the next call (ParameterUpdater takes the lock again before each one).
    /// </summary>
    public class ParameterDownloadEventListener : EmvEventsListener
    {
        public static readonly string PARAM_DOWNLOAD_LISTENER = "PARAM_DOWNLOAD_LISTENER";

        private readonly AutoResetEvent m_waitHandle;
        private readonly EmvProcessor m_emvProcessor;

        public ParameterDownloadEventListener(AutoResetEvent waitHandle, EmvProcessor emvProcessor)
        {
            m_waitHandle = waitHandle;
            m_emvProcessor = emvProcessor;
            ErrorMsg = string.Empty;
        }

        public bool IsDeviceBusy { get; private set; }
        public bool USBDisconnected { get; private set; }
        public bool CAPKUpdateFailed { get; private set; }
        public string ErrorMsg { get; private set; }
        public List<CAPK> CapkList { get; private set; }

        private void StepDone()
        {
            m_emvProcessor.ReleaseApiLock();
            m_waitHandle.Set();
        }

        public override void onUsbConnected(EmvOperationType targetOperation)
        {
            StepDone();
        }

        public override void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            StepDone();
        }

        public override void onSessionInitialized(EmvOperationType targetOperation)
        {
            StepDone();
        }

        public override void onReturnCAPKList(List<CAPK> capkList)
        {
            CapkList = capkList;
            StepDone();
        }

        public override void onReturnUpdateCAPKResult(bool isSuccess)
        {
            if (!isSuccess)
            {
                CAPKUpdateFailed = true;
                ErrorMsg += "A CAPK update failed. ";
            }
            StepDone();
        }

        /// <summary>An error ends the step; the processor has released the reader (or another operation holds it).</summary>
        public override void onError(Error errorState, string errorMessage, EmvOperationType operation)
        {
            IsDeviceBusy = errorState == Error.DEVICE_BUSY;
            ErrorMsg += errorState + ": " + errorMessage + " ";
            m_waitHandle.Set();
        }

        public override void onUsbDisconnected()
        {
            USBDisconnected = true;
            m_waitHandle.Set();
        }
    }
}
