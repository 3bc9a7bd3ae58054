using Bbpos.BBDevice.ClassicDesktop;
using ManagedCommon.Utils;
using QBPayments.EmvLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
namespace QBPayments
{
    public class EmvProcessor : BBDeviceControllerListener
    {
        private static readonly int OPERATION_TIMEOUT = 5000;
        private BBDeviceController _wisePadController;
        private CheckCardMode CheckCardMode = CheckCardMode.SWIPE;

        public CurrencyCharacter[] CurrencyCharacters = new[] { CurrencyCharacter.DOLLAR };

        private const int CheckCardTimeout = 120;
        private const int SetAmountTimeout = 120;
        private const int SelectAppTimeout = 120;
        private const int FinalConfirmTimeout = 120;
        private const int OnlineProcessTimeout = 120;
        private const int PinEntryTimeout = 120;
        private const string CURRENCY_CODE_DOLLAR = "840";
        private const bool IsDisplayText = true;

        private string m_sAmount;
        
        protected EmvOperationType _inProgressEmvOperation;

        private bool _isDeviceHere;
        private static EmvProcessor _emvProcessor = null;

        public IEmvLogger Logger { get; set; }

        public EmvState EmvWorkFlowState { get; set; }

        public EmvConnectionMode EmvConnectionModeState { get; set; }

        public TransactionType EmvTransactionType { get; set; }

        List<string> m_aidList;
        
        public  string CardData { get; set; }

        private string m_sBatchData { get; set; }
       
        /// <summary>
        /// Subscribers used to process the BBDevice response listeners
        /// </summary>
        private EmvEventsListenersCollection _emvEventlListenerCollection;

        Semaphore _apiExecuteLock;

        private string _sessionToken;

        protected EmvProcessor()
        {
            // The controller reports its events back to this object, because the object implements
            // the listener interface.
            _wisePadController = BBDeviceController.getInstance(this);
            m_sAmount = string.Empty;
            CardData = string.Empty;
            CheckCardMode = CheckCardMode.SWIPE;
            m_sBatchData = string.Empty;
            _isDeviceHere = false;
            _emvEventlListenerCollection = new EmvEventsListenersCollection();
            Logger = new EmvLogger();
            // The maximum count of 1 allows only one EMV operation at a time. It is taken in
            // GetApiLock and returned in ReleaseApiLock.
            _apiExecuteLock = new Semaphore(1, 1);
            _inProgressEmvOperation = EmvOperationType.None;
            _sessionToken = string.Empty;
        }

        /// <summary>
        /// Creates only one instance for entire component.
        /// </summary>
        /// <returns></returns>
        public static EmvProcessor Instance()
        {
            // Creates the single instance lazily. Every call also resets EmvTransactionType to
            // GOODS, so any other type must be set after Instance() is called.
            if (_emvProcessor == null)
            {
                _emvProcessor = new EmvProcessor();
            }

            _emvProcessor.EmvTransactionType = TransactionType.GOODS;

            return _emvProcessor;
        }

        /// <summary>
        /// Set the wisepad sdk controller from the calling code
        /// </summary>
        /// <param name="deviceController"></param>
        public void SetDeviceController(BBDeviceController deviceController)
        {
            _wisePadController = deviceController;
        }

        /// <summary>
        /// Api to register for custom listener in asynch reponse for emv requests
        /// </summary>
        /// <param name="name"> Name of listener</param>
        /// <param name="emvEventsListener">Instance of listener object</param>
        public void RegisterCustomEmvEventsListener(string name, EmvEventsListener emvEventsListener)
        {
            _emvEventlListenerCollection.RegisterListener(name, emvEventsListener);
        }

        /// <summary>
        /// Api to unregister for custom listener in asynch reponse for emv requests
        /// </summary>
        /// <param name="name">Name of listener passed during registration</param>
        public void UnregisterCustomEmvEventsListener(string name)
        {
            _emvEventlListenerCollection.UnRegisterListener(name);
        }

        public void ConnectUsb(EmvOperationType operation = EmvOperationType.PCCP)
        {
            // The lock is kept after startUsb. It is released later by a disconnect, a transaction
            // result, a cancel or an error.
            bool result = GetApiLock(operation);

            if (!result)
            {
                _emvEventlListenerCollection.onError(Error.DEVICE_BUSY, "device is busy", operation);
                return;
            }

            // Connection and workflow state are reset before startUsb, so callbacks from this
            // connect start from fresh state.
            EmvWorkFlowState = new EmvState();
            CardData = string.Empty;
            m_sBatchData = string.Empty;
            _isDeviceHere = false;

            Logger.Info("EMV: USB Connecting...");
            EmvConnectionModeState = new EmvConnectionMode();

            UsbConnect();
        }

        /// <summary>
        /// Starts the USB connection with the device
        /// </summary>
        public virtual void UsbConnect()
        {
            _wisePadController.startUsb();
        }

        public virtual void DisconnectUsb()
        {
            Logger.Info("EMV: USB Disconnecting...");
            _wisePadController.stopUsb();
        }
        /// <summary>
        /// Api to lock Emv processor, until the current operation is completed.
        /// </summary>
        /// <param name="emvOperation">Emv operation need interact with other emv operation</param>
        /// <returns></returns>
        public virtual bool GetApiLock(EmvOperationType emvOperation)
        {
            // Re-entrant for the operation that already holds the lock. A call with the same
            // operation returns true without waiting, so one flow can call several locked methods.
            // This has to be checked before WaitOne, or a second call from the same flow would
            // wait on its own lock.
            if (emvOperation == _inProgressEmvOperation)
                return true;

            bool retValue = false;
            try
            {
                // Waits at most OPERATION_TIMEOUT milliseconds, which is 5 seconds, and returns
                // false if another operation still holds the lock. The operation is recorded only
                // on success.
                retValue = _apiExecuteLock.WaitOne(OPERATION_TIMEOUT);
                if (retValue)
                {
                    _inProgressEmvOperation = emvOperation;
                }
            }
            catch (Exception)
            {
                Logger.Warning("Failed to acquire API lock for EMV operation " + emvOperation);
            }

            return retValue;
        }

        /// <summary>
        /// Release the lock after the emv operation is completed
        /// </summary>
        public virtual void ReleaseApiLock()
        {
            // The in-progress operation is cleared before the release. Callers that need to report
            // it, such as onError, must copy it first.
            _inProgressEmvOperation = EmvOperationType.None;
            try
            {
                 // With a Semaphore(1,1), releasing a lock that is not held throws
                 // SemaphoreFullException. That exception is swallowed here, so extra releases
                 // from several end-of-flow callbacks cause no harm.
                 _apiExecuteLock.Release();
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// Api to check if a device is plugged in or not
        /// </summary>
        public virtual void isDeviceHere()
        {
            // The flag stays false until the device answers through onDeviceHere.
            _isDeviceHere = false;
            _wisePadController.isDeviceHere();
        }

        /// <summary>
        /// Check if session is initialized
        /// </summary>
        /// <returns>bool</returns>
        public virtual bool IsSessionInitialized()
        {
            return _wisePadController.isSessionInitialized();
        }

        /// <summary>
        /// Api to initialize session with BBPOS server(Api invokes across internet).
        /// This call is usually made after plug in of device
        /// </summary>
        public virtual void InitializeSession()
        {
            if (_wisePadController.isSessionInitialized())
            {
                // When a session is already open, subscribers are told at once and the server call
                // is skipped.
                EmvWorkFlowState.Status = EmvStatus.SessionInitialized;
                _emvEventlListenerCollection.onSessionInitialized(_inProgressEmvOperation);            
            }
            else
            {
                EmvWorkFlowState = new EmvState();

                EmvWorkFlowState.CheckCardMode = CheckCardMode;
                // The vendor token is read from settings only once. The cached value is reused for
                // later sessions in this process.
                if (_sessionToken == string.Empty)
                {
                    ProxyToQB proxyToQb = new ProxyToQB();
                    _sessionToken = proxyToQb.GetSBSSettingsParameterFor("EMV.VendorToken");
                }
                Logger.Info("EMV: Initialize Session..");
                _wisePadController.initSession(_sessionToken);
            }
        }

        public virtual void ResetSession()
        {
            if (_wisePadController.isSessionInitialized())
            {
                _wisePadController.resetSession();
            }
        }

        public virtual void CancelCheckCard()
        {
            Logger.Info("EMV: Cancel CheckCard..");
              // The lock is released right away instead of waiting for
              // onReturnCancelCheckCardResult.
              _wisePadController.cancelCheckCard();
            ReleaseApiLock();
        }
        /// <summary>
        /// Top level Api only, not customizable, Starts the basic emv process, basically checks whether a card is present,
        /// if present sets amount, sends final confirmation. This api also sets the amount field, no modification is
        /// possible to these value
        /// </summary>
        /// <param name="sAmount">Amount passed sans decimal and $</param>
        public virtual void StartEmv(string sAmount)
        {
            // StartEmv always claims the lock as PCCP, so it succeeds without waiting when
            // ConnectUsb took PCCP earlier.
            bool result = GetApiLock(EmvOperationType.PCCP);

            if (!result)
            {
                // On a failed lock, the holder's operation is reported, not PCCP.
                _emvEventlListenerCollection.onError(Error.DEVICE_BUSY, "device is busy", _inProgressEmvOperation);
                return;
            }

            Logger.Info("EMV: StartEMV Mode:" + CheckCardMode);
            CardData = string.Empty;
            // The terminal time is a 12-digit local clock value: two digits each for year, month,
            // day, hour, minute and second.
            string sTime = DateTime.Now.ToString("yyMMddHHmmss");

            var hashtable = new Dictionary<string, object>();
            hashtable["emvOption"] = EmvOption.START;
            hashtable["terminalTime"] = sTime;
            hashtable["enableDisplayText"] = IsDisplayText;

           hashtable["checkCardMode"] = CheckCardMode;
           // The SDK takes these timeouts as strings. Each is 120.
           hashtable["checkCardTimeout"] = CheckCardTimeout.ToString();

           hashtable["setAmountTimeout"] = SetAmountTimeout.ToString();
       
           hashtable["selectApplicationTimeout"] = SelectAppTimeout.ToString();
     
           hashtable["finalConfirmTimeout"] = FinalConfirmTimeout.ToString();
       
           hashtable["onlineProcessTimeout"] = OnlineProcessTimeout.ToString();
       
           hashtable["pinEntryTimeout"] = PinEntryTimeout.ToString();
       
        
            // The amount is not sent here. It is stored and passed to the device later, when the
            // device asks for it in onRequestSetAmount.
            m_sAmount = sAmount;
            _wisePadController.startEmv(hashtable);

        }
        

        /// <summary>
        /// Return a flag indicating whether device is here
        /// </summary>
        /// <returns>boolean indicating whether device is plugged in</returns>
        public bool EMVIsDeviceConnected()
        {
            return _isDeviceHere;
        }

        public string EMVGetCardParameters()
        {
            return CardData;
        }
      
        public string EMVGetBatchData()
        {
            return m_sBatchData;
        }

        public string GetConnectionMode()
        {
        
            // The connection state recorded by callbacks takes precedence. The controller is
            // queried only when no connected or not-connected mode has been recorded.
            if (EmvConnectionModeState.Mode == EmvConnectMode.UsbConnected
                || EmvConnectionModeState.Mode == EmvConnectMode.UsbAlreadyConnected)
            {
                return "USB";
            }

            else if (EmvConnectionModeState.Mode == EmvConnectMode.UsbNotConnected)
            {
                return "NOTUSB";
            }

            ConnectionMode mode = _wisePadController.getConnectionMode();
            return (mode == ConnectionMode.USB) ? "USB" : "NOTUSB";
        }

        /// <summary>
        /// Api to send online  processing result.
        /// Intent behind this api is to take processing result received from
        /// underlying bank(tags being passed is driven bank transaction), and send it back to device.
        /// </summary>
        /// <param name="processingRes">Processing result as suggested by bank payment network </param>
        public virtual void SendOnlineProcessResult(string processingRes)
        {
            // Batch data is cleared here, so any batch data from a previous card is gone once the
            // bank reply is being sent.
            m_sBatchData = string.Empty;

            // Set required tags as a hash map for fast lookup
            var REQD_TAGS = "8A,91,71,72,CA,CB,9F10,9F14,9F23,9F26,9F27,9F36,9F70,9F71,9F72,9F73,9F74,9F75,9F76,9F77,9F78,9F79".Split(',');
            var reqdTags = new Dictionary<string, bool>();
            Array.ForEach(REQD_TAGS, tag => reqdTags[tag] = true);

            var emvProcessTagList = new Dictionary<string, string>();

            // Parse all the TLVs
            var tlvs = BBDeviceController.decodeTlv(processingRes);

            // Make a sorted list of the TLV tags
            var tc = tlvs.Keys.ToList();
            // Sorting puts the tags in a fixed order that does not depend on the order the
            // dictionary returns them in.
            tc.Sort();

            // String to which we will write the tags we want to keep
            String tlvString = string.Empty;

            // For each TLV tag
            foreach (string tag in tc)

            {
                // Skip tags with alphabets
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvs.ContainsKey(tag.ToUpper()))
                {
                    continue;
                }
                string v = tlvs[tag];
                if (reqdTags.ContainsKey(tag))
                {
                    // A value that starts with 'a' is treated as ASCII text. The marker is dropped
                    // and the rest is hex-encoded. Example: "a00" becomes "3030", with length
                    // "02". Any other value is assumed to be hex already and is copied as is. An
                    // empty value makes v[0] throw.
                    string tagData = v[0] == 'a' ? toHexString(Encoding.ASCII.GetBytes(v.Remove(0, 1))) : v;
                    // The length byte counts hex digit pairs, so it is the value's byte count. A
                    // value longer than 255 bytes wraps modulo 256 in the unchecked byte cast.
                    string tagDataLength = toHexString((byte)(tagData.Length / 2));

                    // Each kept tag is written as tag, then length, then value, in the sorted tag
                    // order. For example, 8A with "3030" is written as "8A023030".
                    tlvString += tag + tagDataLength + tagData;
                    emvProcessTagList.Add(tag, tagData);

                }
            }

            // When the bank reply has no 8A response code but does have 91 issuer authentication
            // data, an 8A is built from the last two bytes of 91. These are appended after the
            // sorted tags, so 8A ends up last in the string.
            if (!emvProcessTagList.ContainsKey("8A") && emvProcessTagList.ContainsKey("91"))
            {
                string tag91 = emvProcessTagList["91"];
                if (tag91.Length >= 4)
                {
                    // Takes the last four hex digits of tag 91 and keeps only the even start
                    // indexes, which gives two two-digit pairs and so two bytes. This assumes
                    // tag91 has an even length. Example: "1122334455660030" yields the bytes 0x00
                    // and 0x30, and the appended text is "8A020030".
                    byte[] arpcBytes = Enumerable.Range(tag91.Length - 4, 4)
                        .Where(x => x % 2 == 0)
                        .Select(x => Convert.ToByte(tag91.Substring(x, 2), 16))
                        .ToArray();

                    // convert bytes to string
                    string arpc = toHexString(arpcBytes);
                    // The fixed "02" is the length of the two bytes just taken. The arpc digits
                    // come from the lowercase array overload of toHexString.
                    tlvString += "8A02" + arpc;
                }
            }

            // The string sent to the device is also the one written to the log below.
            _wisePadController.sendOnlineProcessResult(tlvString);

            Logger.Info("Response to device: " + tlvString);

        }


        /// <summary>
        /// Send a positive final confirmation to the card, not customizable
        /// </summary>
        public void DoFinalConfirmation()
        {
            _wisePadController.sendFinalConfirmResult(true);
        }

        /// <summary>
        /// Cancel the select application send to smart card
        /// </summary>
        public virtual void CancelSelectApplication()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationFalse;
            _wisePadController.cancelSelectApplication();
        }

        /// <summary>
        /// Send smart card, select application
        /// </summary>
        /// <param name="nIndex">Index to be selected</param>
        public virtual void RequestSelectApplication(int nIndex)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationTrue;
            _wisePadController.selectApplication(nIndex);
        }

        /// <summary>
        /// Callback for object event: requestSelectApplication
        /// </summary>
        /// <param name="appList">List of applications, passed with true for their native language names</param>
        public void onRequestSelectApplication(List<string> appList)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSelectApplication;
            m_aidList = appList;
            _emvEventlListenerCollection.onRequestSelectApplication(appList);
        }

        /// <summary>
        /// Callback for object event: returnCAPKList
        /// </summary>
        /// <param name="capkList">List of local certificate authority public key </param>
        public void onReturnCAPKList(List<CAPK> capkList)
        {
            _emvEventlListenerCollection.onReturnCAPKList(capkList);
        }

        /// <summary>
        /// Api to retrieve certificate authority public keys
        /// </summary>
        public virtual void FetchCAPKList()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestCapkList;
            _wisePadController.getCAPKList();
        }
        /// <summary>
        /// Callback for object event: onReturnUpdateCAPKResult
        /// </summary>
        /// <param name="isSuccess">Is successfully updated</param>
        public void onReturnUpdateCAPKResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnUpdateCAPKResult(isSuccess);
        }

        /// <summary>
        /// Api to retrieve updated CAPK list from bank servers
        /// </summary>
        /// <param name="capk">capk to be updated</param>
        public virtual void UpdateCapkInfo(CAPK capk)
        {
            EmvWorkFlowState.Status = EmvStatus.RequestCapkUpdate;
            _wisePadController.updateCAPK(capk);
        }

        /// <summary>
        /// Api to send card a final confirmation, not customizable
        /// </summary>
        /// <param name="bVal">Flag to indicate whether or not the transaction is a final confirmation</param>
        public void SendFinalConfirmResult(bool bVal)
        {
            if (bVal)
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormTrue;
            }
            else
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormFalse;
            }
            SendConfirmation(bVal);
        }

        public virtual void SendConfirmation(bool bVal)
        {
            _wisePadController.sendFinalConfirmResult(bVal);
        }

        /// <summary>
        /// Sends the final confirmation result to the device, negative when the card is in an unexpected state
        /// </summary>
        public void ShowFinalConfirmationWindow()
        {
            // This api is called whenever cards in unexpected state, to ensure proper workflow
            // state is transmitted to sandbox service
            bool errorCondition = (EmvWorkFlowState.Status == EmvStatus.ReturnCheckCardResult
                &&
                EmvWorkFlowState.CheckCardResult.Equals(CheckCardResult.NO_CARD.ToString()))
                ||
                (EmvWorkFlowState.Status == EmvStatus.ReturnTransactionResult &&
                 EmvWorkFlowState.transactionResult == TransactionResult.MULTIPLE_CARDS);
            if (errorCondition)
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormFalse;
                _wisePadController.sendFinalConfirmResult(false);
            }
            else
            {
                EmvWorkFlowState.Status = EmvStatus.FinalConfirmFormTrue;
                _wisePadController.sendFinalConfirmResult(true);
            }
        }
        /// <summary>
        /// Callback for object event: requestFinalConfirm
        /// </summary>
        public void onRequestFinalConfirm()
        {  
            EmvWorkFlowState.Status = EmvStatus.RequestFinalConfirm;
            _emvEventlListenerCollection.onRequestFinalConfirm();
        }

        public void HandleAidSelecttion()
        {

              // The form is shown before its exit state is read.
              var form = new SelectApplicationForm();
              form.Display(m_aidList);

            // This api is called whenever cards in unexpected state, to ensure proper workflow
            // state is transmitted to sandbox service
            bool errorCondition = (EmvWorkFlowState.Status == EmvStatus.ReturnCheckCardResult
                && EmvWorkFlowState.CheckCardResult.Equals(CheckCardResult.NO_CARD.ToString()))
                || (EmvWorkFlowState.Status == EmvStatus.ReturnTransactionResult && EmvWorkFlowState.transactionResult == TransactionResult.MULTIPLE_CARDS);

            // A cancel or a card error cancels the selection. When the form closes with neither
            // CANCEL nor SET and there is no error, nothing is sent to the device.
            if (form.exitState == SelectApplicationForm.ExitState.CANCEL || errorCondition)
            {
                EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationFalse;
                _wisePadController.cancelSelectApplication();
            }
            else if (form.exitState == SelectApplicationForm.ExitState.SET)
            {
                EmvWorkFlowState.Status = EmvStatus.RequestSelectApplicationTrue;
                // The index is a position in m_aidList as it was shown on the form.
                _wisePadController.selectApplication(form.selectedIndex);
            }

        }

        /// <summary>
        /// Send Api command to retrieve device information
        /// </summary>
        public virtual void getEmvDeviceInfo()
        {
            Logger.Info("EMV: Get Device Info");
            EmvWorkFlowState = new EmvState();
            _wisePadController.getDeviceInfo();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>check if device is connected</returns>
        public bool IsConnected()
        {
            if (EmvConnectionModeState == null)
                return false;

            return EmvConnectionModeState.Mode == EmvConnectMode.UsbAlreadyConnected || EmvConnectionModeState.Mode == EmvConnectMode.UsbConnected;
        }

        public void onBTConnected()
        {
            _emvEventlListenerCollection.onBTConnected();
        }

        public void onBTDisconnected()
        {
            _emvEventlListenerCollection.onBTDisconnected();
        }

        /// <summary>
        /// Callback for object event: onDeviceHere
        /// </summary>
        /// <param name="isHere">Whether the device object is plugged in or not</param>
        public void onDeviceHere(bool isHere)
        {
            _isDeviceHere = isHere;
            _emvEventlListenerCollection.onDeviceHere(isHere);
        }

        public void onUsbConnected()
        {
            EmvWorkFlowState.Status = EmvStatus.UsbConnected;
            // This mode is what IsConnected and GetConnectionMode read. The operation is passed
            // along so the subscriber can resume the right flow.
            EmvConnectionModeState.Mode = EmvConnectMode.UsbConnected;

            _emvEventlListenerCollection.onUsbConnected(_inProgressEmvOperation);

            Logger.Info("EMV: USB Connected");

        }

        public void onUsbDisconnected()
        {
            EmvWorkFlowState.Status = EmvStatus.UsbDisConnected;

            // An unplug ends any operation, so the lock is freed before subscribers hear of it.
            ReleaseApiLock();
            _emvEventlListenerCollection.onUsbDisconnected();

            Logger.Info("EMV: USB Disconnected");
        }

        /// <summary>
        /// Callback for Object event: waitingforCard, raised when the device is waiting to be swiped
        /// </summary>
        /// <param name="checkCardMode"></param>
        public void onWaitingForCard(CheckCardMode checkCardMode)
        {
            EmvWorkFlowState.Status = EmvStatus.WaitingForCard;
            EmvWorkFlowState.CheckCardMode = CheckCardMode;
            _emvEventlListenerCollection.onWaitingForCard(checkCardMode);

            Logger.Info("EMV: Waiting for Card, Mode:" + checkCardMode.ToString());
        }
        /// <summary>
        ///  Callback for Object event: returnTransactionResult, this function is raised when we are
        /// close to transaction completion. The device does some kind of transition before the native
        /// callback occurs
        /// </summary>
        /// <param name="transResult"></param>
        public void onReturnTransactionResult(TransactionResult transResult)
        {

            EmvWorkFlowState.Status = EmvStatus.ReturnTransactionResult;
            EmvWorkFlowState.transactionResult = transResult;

            Logger.Info("EMV: transaction result: " + transResult);
            _emvEventlListenerCollection.onReturnTransactionResult(transResult);
            // The transaction result ends the flow. The lock is released after subscribers have
            // handled the result, while the operation is still recorded.
            ReleaseApiLock();
        }

        /// <summary>
        /// Callback for object event: returnBatchData, as the name suggests this callback is
        /// raised when device sends batch data to PC. This api is mostly useful for merchants
        /// for emv transaction based tags
        /// </summary>
        /// <param name="tlv"></param>
        public void onReturnBatchData(string tlv)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnBatchData;
          

            // 9F10 is listed twice, but the dictionary keeps a single entry, so it is still
            // written once.
            var REQD_TAGS = "82,95,9A,9B,9C,5F20,5F24,5F2A,5F34,9F02,9F03,9F09,9F10,9F1A,9F1E,9F26,9F27,9F33,9F34,9F35,9F36,9F37,9F39,9F41,9F53,84,9F10,5A,57,8A,DF11"
                .Split(',');
            var dict = new Dictionary<string, bool>();
            Array.ForEach(REQD_TAGS, tag => dict[tag] = true);

            // Parse all the TLVs
            var tlvs = BBDeviceController.decodeTlv(tlv);

            // Make a sorted list of the TLV tags
            var tc = tlvs.Keys.ToList();
            tc.Sort();

            var emvTlvString = string.Empty;

            var track2 = string.Empty;
            var encTrack2EqKsn = string.Empty;

            foreach (string tag in tc)
            {
                // Skip tags with alphabets
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvs.ContainsKey(tag.ToUpper()))
                {
                    continue;
                }
                string v = tlvs[tag];
                if (dict.ContainsKey(tag))
                {
                    string sourceVal = v[0] == 'a' ? toHexString(Encoding.ASCII.GetBytes(v.Remove(0, 1))) : v;
                    string tagValLength = toHexString((byte)(sourceVal.Length / 2));

                    emvTlvString += tag + tagValLength + sourceVal;
                }

                // The encrypted track-2 equivalent is re-emitted under tag 57, so the service
                // receives it where plain track-2 data would sit. Its length is computed the same
                // way as for the listed tags, as hex digits divided by two.
                if (tag == "encTrack2Eq")
                {
                    track2 = v;
                    string t = toHexString((byte)(v.Length / 2));
                    emvTlvString += "57" + t + v;
                }

                if (tag == "track2EqKsn")
                {
                    encTrack2EqKsn = v;
                }
            }

            // The rebuilt string replaces any earlier batch data, and EMVGetBatchData returns it.
            // Subscribers receive the raw tlv, not this string.
            m_sBatchData = emvTlvString;
            Logger.Info("EMV: Batch data received");
            _emvEventlListenerCollection.onReturnBatchData(tlv);
        }

        /// <summary>
        ///  Callback for Object event: returnCheckCardResult, all data EMV  and Decode Events are populated here
        /// </summary>
        /// <param name="checkCardResult"></param>
        /// <param name="decodeData"></param>
        public void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnCheckCardResult;
            EmvWorkFlowState.CheckCardResult = checkCardResult.ToString();

            Logger.Info("EMV: CheckcardResult: " + EmvWorkFlowState.CheckCardResult);
            _emvEventlListenerCollection.onReturnCheckCardResult(checkCardResult, decodeData);
            // CardData is replaced only when the device sent decode data. On an empty dictionary,
            // CardData keeps whatever value it had before. StartEmv and ConnectUsb clear it
            // beforehand.
            if (decodeData.Count > 0)
            {
                // Missing keys become empty strings, so every JSON field is always present.
                Func<string, string> GetValue = x => decodeData.ContainsKey(x) ? decodeData[x] : string.Empty;

                var track2 = GetValue("encTrack2");
                var serviceCode = GetValue("serviceCode");
                var cardholderName = GetValue("cardholderName");
                var encTrack2EqKsn = GetValue("ksn");
                var expdate = GetValue("expiryDate");
                var cardNum = GetValue("maskedPAN");

                // ReadMode "0" marks a swipe-style read. The braces are doubled because
                // string.Format treats a single brace as a placeholder.
                CardData =
                    string.Format("{{\"ReadMode\":\"{0}\",\"TrackData\":\"{1}\",\"Ksn\":\"{2}\",\"ExpDate\":\"{3}\",\"CardNum\":\"{4}\",\"ServiceCode\":\"{5}\",\"CardHolderName\":\"{6}\"}}",
                        "0", track2, encTrack2EqKsn, expdate, cardNum, serviceCode, cardholderName);
            }

        }

        public void onRequestSetAmount()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestSetAmount;
            var hashtable = new Dictionary<string, object>();
            hashtable.Add("amount", m_sAmount);
            // No cashback is sent. The currency is fixed at code 840, and the amount string is
            // passed as given to StartEmv.
            hashtable.Add("cashbackAmount", "");
            hashtable.Add("transactionType", EmvTransactionType);
            hashtable.Add("currencyCode", CURRENCY_CODE_DOLLAR);
            hashtable.Add("currencyCharacters", CurrencyCharacters);

            _wisePadController.setAmount(hashtable);
        }

        public void onRequestDisplayText(DisplayText displayText)
        {
           EmvWorkFlowState.DisplayText = displayText.ToString();
           _emvEventlListenerCollection.onRequestDisplayText(displayText);
        }

        /// <summary>
        /// Api to parse a tlv string to return a sorted hashtable. Main intent of this api is to pass it to
        /// sandbox service for payment transaction completion
        /// </summary>
        /// <param name="tlv"></param>
        /// <param name="tagsRequired">If only tags required is a subset is needed , comma separated tags to be 
        /// passed into this param</param>
        /// <returns></returns>
        public string getDecodedTlvData(string tlv, string tagsRequired)
        {
            var TAGS = "50,5F20,9F39,9F12".Split(',');
            var dict = new Dictionary<string, bool>();
            Array.ForEach(TAGS, tag => dict[tag] = true);

            // Parse all the TLVs
            var tlvs = BBDeviceController.decodeTlv(tlv);

            // No TLVs give an empty string instead of "{}".
            var tlvData = tlvs.Count == 0 ? string.Empty :  ExtractTags(tagsRequired, tlvs, dict);

            return tlvData;
        }

        private static string ExtractTags(string tagsRequired, Dictionary<string, string> tlvs, Dictionary<string, bool> dict)
        {
            string[] requestedTags = null;

            var tagsDict = new Dictionary<string, bool>();
            // A null or empty tagsRequired means that every tag is kept. Otherwise the requested
            // tags are compared in upper case.
            if (tagsRequired != null && tagsRequired != "")
            {
                requestedTags = tagsRequired.Split(',');
                Array.ForEach(requestedTags, tag => tagsDict[tag.ToUpper()] = true);
            }

            // Make a sorted list of the TLV tags
            var tc = tlvs.Keys.ToList();
            tc.Sort();

            var tlvData = "{";
            foreach (string tag in tc)
            {
                // Skip tags with alphabets
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvs.ContainsKey(tag.ToUpper()))
                {
                    continue;
                }

                if (tagsDict.Count != 0 && !tagsDict.ContainsKey(tag.ToUpper()))
                {
                    continue;
                }

                var v = tlvs[tag];
                // Only the text tags in this list are decoded from hex to characters. Other values
                // are output as raw hex.
                if (dict.ContainsKey(tag))
                {
                    v = toCharString(v);
                }

                tlvData += String.Format("\"{0}\" : \"{1}\",", tag, v);
            }

            // Drops the comma after the last pair. With no pairs the result is "{}".
            if (tlvData.Last() == ',')
            {
                tlvData = tlvData.Remove(tlvData.Length - 1);
            }

            tlvData += "}";
            return tlvData;
        }

        public void onError(Error errorState, string errorMessage)
        {
            EmvWorkFlowState.Status = EmvStatus.EmvError;
            EmvWorkFlowState.ErrorCode = errorState;
            EmvWorkFlowState.ErrorDetails = errorMessage;

            // The device being already connected is treated as a successful connect. The lock is
            // kept and subscribers get onUsbConnected, not an error.
            if (errorState == Error.DEVICE_ALREADY_CONNECTED)
            {
                EmvConnectionModeState.Mode = EmvConnectMode.UsbAlreadyConnected;
                _emvEventlListenerCollection.onUsbConnected(_inProgressEmvOperation);
            }
            else
            {
                Logger.Error("EMV: ErrorState:" + errorState.ToString() + " ErrorMessage: " + errorMessage +
                             " State transition:" + EmvWorkFlowState.GetStateTransition());
                // Copied before ReleaseApiLock, which resets the in-progress operation to None.
                EmvOperationType inProgressOperation = _inProgressEmvOperation;

                ReleaseApiLock();
                _emvEventlListenerCollection.onError(errorState, errorMessage, inProgressOperation);
                // After any other error, the connection mode is recorded as not connected, so
                // IsConnected returns false.
                EmvConnectionModeState.Mode = EmvConnectMode.UsbNotConnected;

            }
        }
        ///<summary>
        ///  Callback for Object event: requestOnlineProcess, raised when a payment transaction requires
        /// time exchange with underlying Smart Card vendor bank. The merchant application is responsible
        /// transmitting the information to the respective bank
        /// </summary>
        /// <param name="tlv"></param>
        public void onRequestOnlineProcess(String tlv)
        {
            // These are the chip tags sent to the payment service as ICCRequestData. The other
            // fields are picked out separately in the loop below.
            var TAGS_NEEDED = "4F,50,57,5A,5F20,5F24,5F2A,5F34,82,84,8A,95,9A,9B,9C,9F02,9F03,9F09,9F0D,9F0E,9F10,9F11,9F12,9F1A,9F1C,9F1E,9F26,9F27,9F33,9F34,9F35,9F36,9F37,9F39,9F41,9F49,9F53,BF0C,DF11,DF8362"
                .Split(',');

            var dict = new Dictionary<string, bool>();
            Array.ForEach(TAGS_NEEDED, tag => dict[tag] = true);

            // Parse all the TLVs
            var tlvs = BBDeviceController.decodeTlv(tlv);

            // Make a sorted list of the TLV tags
            var tc = tlvs.Keys.ToList();
            tc.Sort();

            var emvTlvString = string.Empty;

            var track2 = string.Empty;
            var cardholderName = string.Empty;
            var encTrack2EqKsn = string.Empty;
            var expdate = string.Empty;
            var cardNum = string.Empty;
            var cvmStr = string.Empty;
            var posEntryMode = string.Empty;

            // For each TLV tag
            foreach (string tag in tc)
            {
                // Skip tags with alphabets
                if (Regex.Match(tag, ".*[a-z].*").Success && tlvs.ContainsKey(tag.ToUpper()))
                {
                    continue;
                }

                string v = tlvs[tag];
                if (dict.ContainsKey(tag))
                {
                    string sourceVal = v[0] == 'a' ? toHexString(Encoding.ASCII.GetBytes(v.Remove(0, 1))) : v;
                    string tagValLength = toHexString((byte)(sourceVal.Length / 2));

                    emvTlvString += tag + tagValLength + sourceVal;
                }

                // The encrypted track-2 value is both kept as TrackData and appended as tag 57.
                // This happens even though 57 is also in the needed list.
                if (tag == "encTrack2Eq")
                {
                    track2 = v;
                    string t = toHexString((byte)(v.Length / 2));
                    emvTlvString += "57" + t + v;
                }

                if (tag == "track2EqKsn")
                {
                    encTrack2EqKsn = v;
                }


                if (tag == "5F24")
                {
                    expdate = v;
                }

                // The card number is taken from C4, which is not in the needed list, so it reaches
                // CardData only as CardNum.
                if (tag == "C4")
                {
                    cardNum = v;
                }

                // The cardholder name arrives as hex and is decoded into text. The ICC string
                // keeps it in hex.
                if (tag == "5F20")
                {
                    cardholderName = toCharString(v);
                }

                if (tag == "9F39")
                {
                    posEntryMode = v;
                }

                if (tag == "9F34")
                {
                    // Tag 9F34 holds three bytes, so the mask keeps only the low five bits of the
                    // first byte, which hold the method code. Example: "1E0300" gives 0x1E0300 &
                    // 0x1F0000 = 0x1E0000, which maps to SIGNATURE. "5E0000" also maps to
                    // SIGNATURE, because the upper bits of that byte are masked away. "1F0302"
                    // maps to NONE.
                    switch (Convert.ToInt32(v, 16) & 0x1F0000)
                    {
                        case 0x1E0000:
                            cvmStr = "SIGNATURE";
                            break;
                        case 0x1F0000:
                            cvmStr = "NONE";
                            break;
                        // Any other method code, PIN codes included, is reported as SIGNATURE, and
                        // the raw value is logged.
                        default:
                            //some other value
                            Logger.Warning("Unknown CVM from device: " + v + ", defaulting to SIGNATURE");
                            cvmStr = "SIGNATURE";
                            break;

                    }
                }
            }

            // ReadMode "1" marks chip data, while onReturnCheckCardResult writes "0". Field values
            // are inserted without escaping, so they must not contain quotes.
            CardData = string.Format("{{\"ReadMode\":\"{0}\",\"TrackData\":\"{1}\",\"Ksn\":\"{2}\",\"ICCRequestData\":\"{3}\",\"ExpDate\":\"{4}\",\"CardVerificationMethod\":\"{5}\",\"CardNum\":\"{6}\",\"CardHolderName\":\"{7}\",\"PosEntryMode\":\"{8}\"}}",
                "1", track2, encTrack2EqKsn, emvTlvString, expdate, cvmStr, cardNum, cardholderName, posEntryMode);
            
            // CardData is fully built before the status changes and before subscribers are told,
            // so a handler can read it with EMVGetCardParameters.
            EmvWorkFlowState.Status = EmvStatus.RequestOnlineProcess;

            Logger.Info("EMV: Online process requested, PosEntryMode:" + posEntryMode + ", CardVerificationMethod:" + cvmStr);

            _emvEventlListenerCollection.onRequestOnlineProcess(tlv, CardData, expdate, cardNum);
        }

        /// <summary>
        /// Callback for object event: returnCancelCheckCardResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnCancelCheckCardResult(bool isSuccess)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnCancelCheckCardResult;
            _emvEventlListenerCollection.onReturnCancelCheckCardResult(isSuccess);
        }

        /// <summary>
        /// Callback for object event: returnEncryptPinResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data)
        {
           _emvEventlListenerCollection.onReturnEncryptPinResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnEncryptDataResult 
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnEncryptDataResult(isSuccess, data);
        }

        CheckCardMode getCheckCardMode()
        {
            // Swipe is the default when there is no device info. Tap mode needs the exact string
            // "True" and the tap switch, which is on when no setting is found. Note that insert is
            // also enabled only in that case.
            CheckCardMode cardMode = CheckCardMode.SWIPE;
            if (EmvWorkFlowState.DeviceInfo != null)
            {
                string isSupportedNFC = EmvWorkFlowState.DeviceInfo["isSupportedNfc"];
                if (isSupportedNFC == "True")
                {
                    bool isTapEnabled = KillSwitchHelper.IsFeatureEnabled("PAYMENTS_EMV", "TapEnabled", true);
                    if (isTapEnabled)
                    {
                        cardMode = CheckCardMode.SWIPE_OR_INSERT_OR_TAP;
                    }
                }
                else
                        cardMode = CheckCardMode.SWIPE;
            }
            return cardMode;
        }

        /// <summary>
        /// Get the EMV device type (only 3 known so far)
        /// </summary>
        /// <returns>EMV Device Type</returns>
        public EMVDeviceType getEMVDeviceType()
        {
            if (EmvWorkFlowState.DeviceInfo != null)
            {
                try
                {
                    string sn = EmvWorkFlowState.DeviceInfo["serialNumber"];
                    // The serial number needs at least six characters before its first five are
                    // checked. A missing key or a null serial is caught and returns UNKNOWN.
                    string prefix = sn.Length > 5 ? sn.Substring(0, 5) : "";
                    switch (prefix)
                    {
                        case "CHB13":
                            return EMVDeviceType.BBPOS_BT21;
                        case "CHB21":
                            return EMVDeviceType.BBPOS_BT31;
                        case "CHB80":
                            return EMVDeviceType.BBPOS_BTNODE;
                    }
                }
                catch { }
            }
            return EMVDeviceType.UNKNOWN;
        }

        /// <summary>
        /// Callback for object event: returnDeviceInfo
        /// </summary>
        /// <param name="deviceInfoTable"></param>
        public void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable)
        {
            EmvWorkFlowState.DeviceInfo = deviceInfoTable;
            // The mode is computed from the device info stored just above, so these two lines must
            // stay in this order. StartEmv uses the mode for the next read.
            CheckCardMode = getCheckCardMode();
            EmvWorkFlowState.Status = EmvStatus.ReturnDeviceInfo;
            EmvWorkFlowState.CheckCardMode = CheckCardMode;
            EmvWorkFlowState.EMVDeviceType = getEMVDeviceType();
            _emvEventlListenerCollection.onReturnDeviceInfo(deviceInfoTable);

           
            // Null device info is logged as an empty string.
            Logger.Info(string.Format("EMV: onReturnDeviceInfo CardMode={0}, DeviceType={1}, DeviceInfo={2}", CheckCardMode, EmvWorkFlowState.EMVDeviceType, deviceInfoTable != null ? deviceInfoTable.ToJsonString() : ""));
        }

        /// <summary>
        /// Callback for object event: returnReversalData
        /// </summary>
        /// <param name="tlv"></param>
        public void onReturnReversalData(string tlv)
        {
            _emvEventlListenerCollection.onReturnReversalData(tlv);
        }

        /// <summary>
        /// Callback for object event: return amount after amount confirm
        /// </summary>
        /// <param name="isConfirmed"></param>
        public void onReturnAmountConfirmResult(bool isConfirmed)
        {
            EmvWorkFlowState.Status = EmvStatus.ReturnAmountConfirmResult;
            _emvEventlListenerCollection.onReturnAmountConfirmResult(isConfirmed);
        }

        /// <summary>
        /// Callback for object event: returnPinEntryResult
        /// </summary>
        /// <param name="pinEntryResult"></param>
        /// <param name="data"></param>
        public void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnPinEntryResult(pinEntryResult, data);
        }

        /// <summary>
        ///  Callback for object event: returnPrintResult
        /// </summary>
        /// <param name="printResult"></param>
        public void onReturnPrintResult(PrintResult printResult)
        {
            _emvEventlListenerCollection.onReturnPrintResult(printResult);
        }

        /// <summary>
        /// Callback for object event: returnAmount
        /// </summary>
        /// <param name="data"></param>
        public void onReturnAmount(Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnAmount(data);
        }

        /// <summary>
        /// Callback for object event: returnUpdateGprsSettingsResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            _emvEventlListenerCollection.onReturnUpdateGprsSettingsResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnUpdateTerminalSettingResult
        /// </summary>
        /// <param name="terminalSettingStatus"></param>
        public void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus)
        {
            _emvEventlListenerCollection.onReturnUpdateTerminalSettingResult(terminalSettingStatus);
        }

        /// <summary>
        /// Callback for object event: returnUpdateWiFiSettingsResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data)
        {
            _emvEventlListenerCollection.onReturnUpdateWiFiSettingsResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnReadGprsSettingsResult 
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnReadGprsSettingsResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnReadTerminalSettingResult
        /// </summary>
        /// <param name="terminalSettingStatus"></param>
        /// <param name="value"></param>
        public void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value)
        {
            _emvEventlListenerCollection.onReturnReadTerminalSettingResult(terminalSettingStatus, value);
        }

        /// <summary>
        /// Callback for object event: returnReadWiFiSettingsResult 
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnReadWiFiSettingsResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnEnableInputAmountResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnEnableInputAmountResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnEnableInputAmountResult(isSuccess);
        }

        /// <summary>
        /// Callback for object event: returnCAPKDetail
        /// </summary>
        /// <param name="capk"></param>
        public void onReturnCAPKDetail(CAPK capk)
        {
            _emvEventlListenerCollection.onReturnCAPKDetail(capk);
        }

        /// <summary>
        /// Callback for object event: returnCAPKLocation
        /// </summary>
        /// <param name="location"></param>
        public void onReturnCAPKLocation(string location)
        {
            _emvEventlListenerCollection.onReturnCAPKLocation(location);
        }

        /// <summary>
        /// Callback for object event: returnEmvReportList
        /// </summary>
        /// <param name="data"></param>
        public void onReturnEmvReportList(Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnEmvReportList(data);
        }

        /// <summary>
        ///  Callback for object event: returnEmvReport
        /// </summary>
        /// <param name="tlv"></param>
        public void onReturnEmvReport(string tlv)
        {
            _emvEventlListenerCollection.onReturnEmvReport(tlv);
        }

        /// <summary>
        /// Callback for object event: returnDisableInputAmountResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnDisableInputAmountResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnDisableInputAmountResult(isSuccess);
        }

        /// <summary>
        /// Callback for object event: returnPhoneNumber
        /// </summary>
        /// <param name="phoneEntryResult"></param>
        /// <param name="phoneNumber"></param>
        public void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber)
        {
            _emvEventlListenerCollection.onReturnPhoneNumber(phoneEntryResult, phoneNumber);
        }

        /// <summary>
        /// Callback for object event: returnEmvCardDataResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="tlv"></param>
        public void onReturnEmvCardDataResult(bool isSuccess, string tlv)
        {
            _emvEventlListenerCollection.onReturnEmvCardDataResult(isSuccess, tlv);
        }

        /// <summary>
        /// Callback for object event: returnEmvCardNumber
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="cardNumber"></param>
        public void onReturnEmvCardNumber(bool isSuccess, string cardNumber)
        {
            _emvEventlListenerCollection.onReturnEmvCardNumber(isSuccess, cardNumber);
        }

        /// <summary>
        /// Callback for object event: returnInjectSessionKeyResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data)
        {
            _emvEventlListenerCollection.onReturnInjectSessionKeyResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: returnPowerOnIccResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="ksn"></param>
        /// <param name="atr"></param>
        /// <param name="atrLength"></param>
        public void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength)
        {
            _emvEventlListenerCollection.onReturnPowerOnIccResult(isSuccess, ksn, atr, atrLength);
        }

        /// <summary>
        /// Callback for object event: returnPowerOffIccResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnPowerOffIccResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnPowerOffIccResult(isSuccess);
        }

        /// <summary>
        ///  Callback for object event: returnApduResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnApduResult(bool isSuccess, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnApduResult(isSuccess, data);
        }

        /// <summary>
        /// Callback for object event: requestPinEntry
        /// </summary>
        /// <param name="pinEntrySource"></param>
        public void onRequestPinEntry(PinEntrySource pinEntrySource)
        {
            _emvEventlListenerCollection.onRequestPinEntry(pinEntrySource);
        }

        /// <summary>
        /// Callback for object event: returnAccountSelectionResult
        /// </summary>
        /// <param name="accountSelectionResult"></param>
        /// <param name="selectedAccountType"></param>
        public void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType)
        {
            _emvEventlListenerCollection.onReturnAccountSelectionResult(accountSelectionResult, selectedAccountType);
        }

        /// <summary>
        /// Callback for object event: returnEnableAccountSelectionResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnEnableAccountSelectionResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnEnableAccountSelectionResult(isSuccess);
        }

        /// <summary>
        /// Callback for object event: returnDisableAccountSelectionResult
        /// </summary>
        /// <param name="isSuccess"></param>
        public void onReturnDisableAccountSelectionResult(bool isSuccess)
        {
            _emvEventlListenerCollection.onReturnDisableAccountSelectionResult(isSuccess);
        }

        /// <summary>
        ///  Callback for object event: returnControlLEDResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="errorMessage"></param>
        public void onReturnControlLEDResult(bool isSuccess, string errorMessage)
        {
            _emvEventlListenerCollection.onReturnControlLEDResult(isSuccess, errorMessage);
        }

        /// <summary>
        /// Callback for object event: returnVasResult
        /// </summary>
        /// <param name="result"></param>
        /// <param name="data"></param>
        public void onReturnVasResult(VASResult result, Dictionary<string, object> data)
        {
            _emvEventlListenerCollection.onReturnVasResult(result, data);
        }

        /// <summary>
        /// Callback for object event: requestStartEmv
        /// </summary>
        public void onRequestStartEmv()
        {
            _emvEventlListenerCollection.onRequestStartEmv();
        }

        /// <summary>
        /// Callback for object event: enterStandbyMode
        /// </summary>
        public void onEnterStandbyMode()
        {
            _emvEventlListenerCollection.onEnterStandbyMode();
        }

        /// <summary>
        /// Callback for object event: requestTerminalTime, terminal can set its time based from the callback
        /// </summary>
        public void onRequestTerminalTime()
        {
            EmvWorkFlowState.Status = EmvStatus.RequestTerminalTime;
            _emvEventlListenerCollection.onRequestTerminalTime();
        }

        /// <summary>
        /// Callback for object event: requestClearDisplay
        /// </summary>
        public void onRequestClearDisplay()
        {
            _emvEventlListenerCollection.onRequestClearDisplay();
        }

        /// <summary>
        /// Callback for object event: requestPrintData
        /// </summary>
        public void onRequestPrintData(int index, bool isReprint)
        {
            _emvEventlListenerCollection.onRequestPrintData(index, isReprint);
        }

        /// <summary>
        /// Callback for object event: onPrintDataCancelled
        /// </summary>
        public void onPrintDataCancelled()
        {
            _emvEventlListenerCollection.onPrintDataCancelled();
        }

        /// <summary>
        /// Callback for object event: onPrintDataEnd
        /// </summary>
        public void onPrintDataEnd() { }

        /// <summary>
        /// Callback for object event: onWaitingReprintOrPrintNext
        /// </summary>
        public void onWaitingReprintOrPrintNext() { }

        /// <summary>
        /// Callback for object event: onBatteryLow
        /// </summary>
        public void onBatteryLow(BatteryStatus batteryStatus) { }

        /// <summary>
        /// Callback for object event: onSessionInitialized
        /// </summary>
        public void onSessionInitialized()
        {
            EmvWorkFlowState.Status = EmvStatus.SessionInitialized;
            _emvEventlListenerCollection.onSessionInitialized(_inProgressEmvOperation);
            // The operation is passed along so that subscribers can continue the flow that asked
            // for the session.
            Logger.Info("EMV: SessionInitialized" + _inProgressEmvOperation);
        }

        /// <summary>
        /// Callback for object event: onSessionError
        /// </summary>
        /// <param name="sessionError"></param>
        /// <param name="errorMessage"></param>
        public void onSessionError(SessionError sessionError, string errorMessage)
        {
            EmvWorkFlowState.Status = EmvStatus.SessionError;
            EmvWorkFlowState.SessionErrorCode = sessionError;
            EmvWorkFlowState.ErrorDetails = errorMessage;

            Logger.Info("EMV: SessionError:" + sessionError.ToString() + " ErrorMessage:" + errorMessage);
        }

        /// <summary>
        /// Callback for object event: onSessionReset
        /// </summary>
        public void onSessionReset()
        {
            EmvWorkFlowState.Status = EmvStatus.SessionReset;
        }


        /// <summary>
        /// Callback for object event: returnNfcDataExchangeResult
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="data"></param>
        public void onReturnNfcDataExchangeResult(bool isSuccess, Dictionary<string, string> data) { }

        /// <summary>
        /// Callback for object event: returnNfcDetectCardResult
        /// </summary>
        /// <param name="nfcDetectCardResult"></param>
        /// <param name="data"></param>
        public void onReturnNfcDetectCardResult(NfcDetectCardResult nfcDetectCardResult, Dictionary<string, object> data) { }

        /// <summary>
        /// Callback for object event: returnUpdateAIDResult
        /// </summary>
        /// <param name="data"></param>
        public void onReturnUpdateAIDResult(Dictionary<string, TerminalSettingStatus> data) { }

        /// <summary>
        /// Callback for object event: returnReadAIDResult 
        /// </summary>
        /// <param name="data"></param>
        public void onReturnReadAIDResult(Dictionary<string, object> data) { }

        /// <summary>
        /// Callback for object event: onPowerDown
        /// </summary>
        public void onPowerDown() { }

        /// <summary>
        /// Callback for object event: onPowerButtonPressed
        /// </summary>
        public void onPowerButtonPressed() { }

        /// <summary>
        /// Callback for object event: onDeviceReset
        /// </summary>
        public void onDeviceReset() { }

        #region Utility Functions

        #region private functions
        /// <summary>
        /// Formats one byte as exactly two uppercase hex digits. Adding 0x100 forces a leading "1",
        /// which Substring(1) then drops, so a single digit keeps its zero. Example: 0x0A becomes
        /// 0x10A, then "10a", then "0a", then "0A". The result is used as the one-byte length field
        /// of each rebuilt TLV.
        /// </summary>
        internal static string toHexString(byte b)
        {
            return Convert.ToString((b & 0xFF) + 0x100, 16).Substring(1).ToUpper();
        }

        /// <summary>
        /// Formats each byte as two lowercase hex digits using the same 0x100 padding trick, so a
        /// byte array of n bytes gives 2n characters. Returns an empty string for null. This casing
        /// differs from the single-byte overload, which returns uppercase.
        /// </summary>
        internal static string toHexString(byte[] b)
        {
            string result = string.Empty;
            if (b == null)
            {
                return result;
            }

            for (int i = 0; i < b.Length; i++)
            {
                result += Convert.ToString((b[i] & 0xFF) + 0x100, 16).Substring(1);
            }
            return result;
        }

        /// <summary>
        /// Turns a hex string into text by reading it two digits at a time, one character per pair.
        /// Example: "4A6F" gives "Jo". If the length is odd, the last digit is ignored. Null, empty
        /// or whitespace input gives an empty string, and a pair that is not hex makes
        /// Convert.ToInt32 throw.
        /// </summary>
        internal static string toCharString(string str)
        {
            string result = string.Empty;
            if (StringExtensions.IsNullOrWhiteSpace(str))
            {
                return result;
            }
            // The loop bound is str.Length - 1 so that Substring(i, 2) never runs past the end of
            // an odd-length string.
            for (int i = 0; i < str.Length - 1; i = i + 2)
            {
                String output = str.Substring(i, (i + 2) - i);
                int decimalValue = Convert.ToInt32(output, 16);
                result += ((Char)decimalValue).ToString();
            }
            return result;
        }
        #endregion


        /// <summary>
        /// As per spec, these events are not handled
        /// </summary>
        /// <param name="data"></param>
        public void onReturnUpdateTerminalSettingsResult(Dictionary<string, TerminalSettingStatus> data) { }
        public void onReturnUpdateDisplayStringResult(bool isSuccess, string errorMessage) { }
        public void onReturnReadDisplayStringResult(bool isSuccess, Dictionary<string, string> data) { }
        public void onReturnReadDisplaySettingsResult(bool isSuccess, Dictionary<string, Object> data) { }
        public void onReturnReadTerminalSettingResult(Dictionary<string, Object> data) { }
        public void onReturnRemoveCAPKResult(bool isSuccess) { }
        public void onRequestSelectAccountType() { }

        public void onRequestOtherAmount(AmountInputType amountInputType) { }
        public void onReturnUpdateDisplaySettingsProgress(double percentage) { }
        public void onReturnUpdateDisplaySettingsResult(bool isSuccess, string message) { }

        public void onRequestDisplayText(DisplayText displayText, string displayTextLanguage) { }
        public void onRequestDisplayLEDIndicator(ContactlessStatus status) { }
        public void onRequestProduceAudioTone(ContactlessStatusTone tone) { }
        public void onRequestAmountConfirm(Dictionary<string, string> data) { }
        /// <summary>
        /// Callback for object event: onDeviceDisplayingPrompt
        /// </summary>
        public void onDeviceDisplayingPrompt() { }
        /// <summary>
        /// Callback for object event: onRequestKeypadResponse, it is  recommended to wait until onReturnDisplayPromptResult
        /// to send another deviceDisplayPrompt command.
        /// </summary>
        public void onRequestKeypadResponse() { }
        /// <summary>
        /// Callback for object event: onReturnDisplayPromptResult
        /// </summary>
        /// <param name="result"></param>
        public void onReturnDisplayPromptResult(DisplayPromptResult result) { }
        /// <summary>
        /// Callback for object event: onReturnFunctionKey
        /// </summary>
        /// <param name="funcKey"></param>
        public void onReturnFunctionKey(FunctionKey funcKey) { }
        /// <summary>
        /// Callback for object event: onPowerConnected
        /// </summary>
        /// <param name="powerSource"></param>
        /// <param name="batteryStatus"></param>
        public void onPowerConnected(PowerSource powerSource, BatteryStatus batteryStatus) { }

        /// <summary>
        /// Callback for object event: onPowerDisconnected
        /// </summary>
        /// <param name="powerSource"></param>
        public void onPowerDisconnected(PowerSource powerSource) { }
        /// <summary>
        /// Callback for object event: onDeviceReset
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="reason"></param>
        public void onDeviceReset(bool isSuccess, DeviceResetReason reason) { }
        /// <summary>
        /// Callback for object event: onDeviceResetAlert
        /// </summary>
        /// <param name="timeBeforeReset"></param>
        public void onDeviceResetAlert(int timeBeforeReset) { }
        /// <summary>
        /// Callback for object event: onHardwareFunctionalTestResult
        /// </summary>
        /// <param name="result"></param>
        /// <param name="itemIndex"></param>
        /// <param name="errorMessage"></param>
        public void onHardwareFunctionalTestResult(int result, int itemIndex, string errorMessage) { }

        public void onReturnDebugLog(Dictionary<string, object> data) { }
        #endregion
    }
}
