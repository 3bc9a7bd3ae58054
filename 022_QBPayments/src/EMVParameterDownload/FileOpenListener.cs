using System;
using System.Linq;


using TaskQueue;
using TaskQueue.PTQTaskFactory;
using ManagedCommon.Utils.Tracing;
using QBPayments;
using QBPayments.EmvLog;

namespace QBPayments.EMVParameterDownload
{
    public class FileOpenListener
    {
        /// <summary>
        /// Waits for a reader to connect and then queues the download task. It is a process-wide
        /// singleton, so only one such listener exists.
        /// </summary>
        public class EMVDeviceConnectionListener : EmvEventsListener
        {
            private static EMVDeviceConnectionListener listener = null;
            public static readonly string CONNECTION_LISTENER = "CONNECT_DEVICE_LISTENER";

            // PTQTask instance
            public PTQTask PTQTaskHandler
            {
                get;
                set;
            }

            public EmvProcessor EmvProcessor
            {
                get;
                set;
            }

            public EMVDeviceConnectionListener()
            {
                PTQTaskHandler = new PTQTask();
                this.EmvProcessor = QBPayments.EmvProcessor.Instance();
            }

            /// <summary>
            /// Overriding usb connected from emv eventlister
            /// we will create a respective task in PTQ
            /// </summary>
            public override void onUsbConnected(EmvOperationType targetOperation)
            {
                
                // Add task
                bool taskAdded = PTQTaskHandler.AddEMVParameterFileDownloadTask();

                // The listener stays registered when queuing fails, so the next USB connect tries
                // again.
                if (taskAdded)
                {
                    // removing this listener, as task gets added once only
                    this.EmvProcessor.UnregisterCustomEmvEventsListener(CONNECTION_LISTENER);
                }
            }

            public void Register()
            {
                this.EmvProcessor.RegisterCustomEmvEventsListener(CONNECTION_LISTENER, this);
            }


            /// <summary>
            /// singleton implementation
            /// </summary>
            /// <returns></returns>
            public static EMVDeviceConnectionListener Instance()
            {
                // This lazy singleton has no locking, so concurrent first calls can create two
                // instances.
                if (listener == null)
                {
                    listener = new EMVDeviceConnectionListener();
                }

                return listener;
            }
        }




        /// <summary>
        /// Event listener function for file open event
        /// in this function we will register connect usb listener
        /// </summary>
        public static void OnFileOpen()
        {
            // Every exception is swallowed, so a failure here never blocks opening the company
            // file.
            try
            {
                bool isMASEnabled = TaskQueue.QBProxy.Instance.IsMASEnable();
                bool isFeatureEnabled = Utils.IsEmvFeatureEnabled();

                if (isMASEnabled && isFeatureEnabled)
                {
                    (EMVDeviceConnectionListener.Instance()).Register();

                    // The API lock is released on file open, so a lock left over from an earlier
                    // session does not block the new one.
                    EmvProcessor.Instance().ReleaseApiLock();
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
