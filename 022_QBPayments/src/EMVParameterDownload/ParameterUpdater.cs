/*
 * Applies a downloaded EMV parameter file to the connected card reader. UpdateDevice parses the
 * file and sends its no-fallback AIDs through the proxy. It then drives the shared EmvProcessor
 * through a fixed sequence: USB connect, device info if not cached, session initialization, CAPK
 * list fetch, and then one CAPK write per key slot on the device. After each request it waits on
 * one AutoResetEvent, which a ParameterDownloadEventListener signals. Before each device command
 * after connecting, it takes the processor's API lock, and a refused lock ends the run as
 * DEVICE_BUSY. The finally block unregisters the listener and releases the lock on every exit
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Bbpos.BBDevice.ClassicDesktop;
using QBPayments.EmvLog;

namespace QBPayments.EMVParameterDownload
{
    public enum DeviceType
    {
        IngenicoPinPad,
        MagtekEDynamo
    }


    /// <summary>
    /// FileDownloader returns the first three values; ParameterUpdater returns DEVICE_UNAVAILABLE,
    /// DEVICE_BUSY, UPDATE_SUCCEEDED and UPDATE_FAILED.
    /// </summary>
    public enum UpdateStatus
    {
        DOWNLOAD_FAILED,    // QB web connect failed
        DOWNLOAD_SUCCEEDED,  // QB web connect success
        FILE_NOT_MODIFIED,   // Got no update from QB web connect
        DEVICE_UNAVAILABLE,   // Device not connected
        DEVICE_BUSY,         // Device is in use
        UPDATE_SUCCEEDED,    // Updated Params and CAPS Downloaded Successfully
        UPDATE_FAILED        // Failed to update param
    }

    public class ParameterUpdater
    {
        // time in mili sec
        private const int WAIT_TIME = 6000; 

        // EMV processor instance. Handles all common functions
        public EmvProcessor EmvProcessor
        {
            get;
            set;
        }

        // The param file parser
        public EMVParameterParser FileParser
        {
            get;
            set;
        }

        // Proxy class to FenriVex
        public ProxyToQB QbProxy
        {
            get;
            set;
        }


        // Logger instance
        public IEmvLogger Logger
        {
            get;
            set;
        }

        /// <summary>
        /// The processor is the shared singleton, so listener registrations and the API lock used
        /// here are the same ones other EMV code uses.
        /// </summary>
        public ParameterUpdater()
        {
            EmvProcessor = EmvProcessor.Instance();
            FileParser = new EMVParameterParser();
            QbProxy = new ProxyToQB();
            Logger = new EmvLogger();
        }

        /// <summary>
        /// Get device info from Device information table
        /// </summary>
        /// <param name="deviceInfoTable"></param>
        /// <returns></returns>
        private string GetFormattedDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            string formattedDeviceInfo = string.Empty;

            // If the table is null or lacks any of the five keys, the exception is swallowed and
            // an empty string is returned, so error logs simply omit the device details.
            try
            {

                formattedDeviceInfo = string.Format(@"Device information : {{ Serial no: {1},
                                        BBPOS ID: {2},
                                        Product ID: {3},
                                        Vendor ID: {4},
                                        Firmware version: {5} }}",
                                        0,
                                        deviceInfoTable["serialNumber"],
                                        deviceInfoTable["bID"],
                                        deviceInfoTable["productID"],
                                        deviceInfoTable["vendorID"],
                                        deviceInfoTable["firmwareVersion"]);
            }
            catch (Exception ex)
            {

            }

            return formattedDeviceInfo;
        }


        /// <summary>
        /// Method to perform update on emv device.
        /// </summary>
        /// <param name="paramFilePath"></param>
        /// <returns></returns>
        public virtual UpdateStatus UpdateDevice(string paramFilePath)
        {
            // Starts as UPDATE_FAILED, so the early returns after a parse or fallback failure
            // report failure.
            UpdateStatus updateStatus = UpdateStatus.UPDATE_FAILED;

            try
            {

                bool opeartionSucceeded = false;

                opeartionSucceeded = FileParser.Parse(paramFilePath);

                if (!opeartionSucceeded)
                {
                    Logger.Error("Failed to parse EMV parameter update file.");
                    return updateStatus;
                }

                var fallbackDisabledAids = FileParser.GetFallbackDisabledAIDs();

                if (fallbackDisabledAids != null && fallbackDisabledAids.Count > 0)
                {
                    // Fallback AIDs are sent comma-separated, e.g. ["A0","B1"] becomes "A0,B1";
                    // the proxy call is skipped entirely when the list is null or empty.
                    string fallbackDisabledAidsCsv = string.Join(",", fallbackDisabledAids);

                    // Call API to set AID No fallback
                    opeartionSucceeded = QbProxy.SetEMVNoFallbackAIDs(fallbackDisabledAidsCsv);

                    if (!opeartionSucceeded)
                    {
                        Logger.Error("Failed to set fallback indicator.");
                        return updateStatus;
                    }
                }

                // One auto-reset event serves every step. Each WaitOne consumes one signal, and a
                // Set that arrives after a wait has timed out stays pending and releases the next
                // wait at once.
                AutoResetEvent waitHandle = new AutoResetEvent(false);

                // register parameter download listener
                ParameterDownloadEventListener listener = new ParameterDownloadEventListener(waitHandle, this.EmvProcessor);
                this.EmvProcessor.RegisterCustomEmvEventsListener(ParameterDownloadEventListener.PARAM_DOWNLOAD_LISTENER, listener);

                this.EmvProcessor.ConnectUsb(EmvOperationType.ParameterDownload);
                // Waits at most WAIT_TIME (6000 ms); the timeout result is not used here, and the
                // checks below read the listener and processor state instead.
                waitHandle.WaitOne(WAIT_TIME);

                if (listener.IsDeviceBusy)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }

                if (!this.EmvProcessor.IsConnected())
                {
                    Logger.Error("Couldn't connect to EMV device.");
                    return UpdateStatus.DEVICE_UNAVAILABLE;
                }

                string formatted_device_info = string.Empty;

                // Get device information
                if (this.EmvProcessor.EmvWorkFlowState.DeviceInfo == null ||
                    this.EmvProcessor.EmvWorkFlowState.DeviceInfo.Count == 0)
                {
                    bool isDeviceAvailable = this.EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);

                    if (!isDeviceAvailable)
                    {
                        Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }


                    this.EmvProcessor.getEmvDeviceInfo();
                    waitHandle.WaitOne(WAIT_TIME);
                }

                formatted_device_info = GetFormattedDeviceInfo(this.EmvProcessor.EmvWorkFlowState.DeviceInfo);

                
                // Each device command from here on is preceded by its own GetApiLock check, and a
                // refusal stops the update as DEVICE_BUSY so it can be rescheduled.
                bool isDeviceAvailable1 = this.EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);

                if (!isDeviceAvailable1)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }

                // Initialize emv session
                this.EmvProcessor.InitializeSession();
                waitHandle.WaitOne(WAIT_TIME);

                // Session success is read from the processor, while the failure text comes from
                // the listener's ErrorMsg.
                if (!this.EmvProcessor.IsSessionInitialized())
                {
                    Logger.Error("Couldn't initialize EMV session." + listener.ErrorMsg + "\n" + formatted_device_info);
                    return UpdateStatus.DEVICE_UNAVAILABLE;
                }

               
                bool isDeviceAvailable2 = this.EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);

                if (!isDeviceAvailable2)
                {
                    Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                    return UpdateStatus.DEVICE_BUSY;
                }

                // Fetch Capk List
                this.EmvProcessor.FetchCAPKList();
                waitHandle.WaitOne(WAIT_TIME);

                // A null list means the listener recorded no CAPK list during the wait.
                if (listener.CapkList == null)
                {
                    Logger.Error("Failed to read CAPK data from EMV device." + listener.ErrorMsg + "\n" + formatted_device_info);
                    return UpdateStatus.UPDATE_FAILED;
                }

                // Every CAPK slot reported by the device gets exactly one write. The loop stops
                // early on a USB disconnect, a busy device or a missing response.
                foreach (CAPK capk in listener.CapkList)
                {
                    if (listener.USBDisconnected)
                    {
                        Logger.Error("Device was disconnected while applying update.");
                        return UpdateStatus.UPDATE_FAILED;
                    }

                    // check param file has update available
                    CAPKInfo capkInfo = FileParser.GetCAPK(capk.rid, capk.index);

                    CAPK capkToUpdate = new CAPK();

                    if (capkInfo != null)
                    {
                        Logger.Info(string.Format("CAPK update available for RID : {0}, Index: {1}",
                                                    capk.rid, capk.index));

                        capkToUpdate.location = capk.location;
                        capkToUpdate.index = capk.index;
                        capkToUpdate.rid = capk.rid;
                        capkToUpdate.checksum = capkInfo.Checksum;
                        capkToUpdate.modulus = capkInfo.Modulus;
                        capkToUpdate.exponent = capkInfo.Exponent;
                        // Size is the modulus length in bits as four uppercase hex digits: a
                        // 256-character hex modulus is 128 bytes, which is 1024 bits, giving
                        // "0400". An odd length is rounded down by the integer division.
                        capkToUpdate.size = ((capkInfo.Modulus.Length / 2) * 8).ToString("X4");
                    }
                    else
                    {
                        Logger.Info(string.Format("CAPK update not available for RID : {0}, Index: {1}",
                                                    capk.rid, capk.index));

                        // send dummy capk
                        capkToUpdate.location = capk.location;
                        // Only the slot location comes from the device; all other fields are fixed
                        // constants, identical for every slot without an update. Size "0008"
                        // matches the rule above for the one-byte modulus "00" (2 / 2 * 8 = 8).
                        capkToUpdate.index = "01";
                        capkToUpdate.rid = "0000000000";
                        capkToUpdate.modulus = "00";
                        capkToUpdate.exponent = "03";
                        capkToUpdate.checksum = "9289F9BACC19CAAEB62EBB060E2DF0BA82D2EDE2";
                        capkToUpdate.size = "0008";
                    }

                    
                    bool isDeviceAvailable3 = this.EmvProcessor.GetApiLock(EmvOperationType.ParameterDownload);

                    if (!isDeviceAvailable3)
                    {
                        Logger.Error("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }

                    // update capkInfo
                    this.EmvProcessor.UpdateCapkInfo(capkToUpdate);
                    // WaitOne returns false when the 6000 ms wait times out without a signal.
                    bool capkUpdateResponded = waitHandle.WaitOne(WAIT_TIME);

                    // waitHandle timedout or device is busy
                    if (listener.IsDeviceBusy)
                    {
                        Logger.Info("EMV device is busy processing a transaction. Parameter download will be stopped and rescheduled.");
                        return UpdateStatus.DEVICE_BUSY;
                    }

                    // Busy is checked first, so a busy device reports DEVICE_BUSY even when the
                    // wait also timed out.
                    if (!capkUpdateResponded)
                    {
                        Logger.Error("No response from EMV device to CAPK update.\n" + formatted_device_info);
                        return UpdateStatus.UPDATE_FAILED;
                    }
                }

                // CAPKUpdateFailed is read once after the loop, so any failed slot write makes the
                // whole run UPDATE_FAILED even though the remaining slots were still sent.
                updateStatus = listener.CAPKUpdateFailed ? UpdateStatus.UPDATE_FAILED : UpdateStatus.UPDATE_SUCCEEDED;

                if (listener.CAPKUpdateFailed)
                {
                    Logger.Error("Failed to perform a CAPK update.\n" + listener.ErrorMsg + "\n" + formatted_device_info);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown in the sequence becomes UPDATE_FAILED; only its message is
                // logged.
                Logger.Error(string.Format("Error occured while applying EMV parameter update.{0} ", ex.Message));
                updateStatus = UpdateStatus.UPDATE_FAILED;
            }
            finally
            {
                // Runs on every return, including the early ones, so the listener does not stay
                // registered to receive later processor events.
                this.EmvProcessor.UnregisterCustomEmvEventsListener(ParameterDownloadEventListener.PARAM_DOWNLOAD_LISTENER);

                // releasing the lock, which acquired to enter this.EmvProcessor.InitializeSession() call
                this.EmvProcessor.ReleaseApiLock();
            }

            return updateStatus;
        }
    }
}
