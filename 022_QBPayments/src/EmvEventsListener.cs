/*
 * Subscribers to card-reader events derive from the class below, which has one empty virtual
 * method per event, so a subclass overrides only the events it cares about and the rest stay
 * no-ops. EmvEventsListenersCollection keeps instances by name and calls the same-named method on
 * each in turn. An event method added here is reached through the collection only once a matching
 * forwarding method is added there too.
 */
using System.Collections.Generic;
using Bbpos.BBDevice.ClassicDesktop;

namespace QBPayments
{
    /// <summary>
    /// A subscriber to the card reader's events as EmvProcessor hands them on (with the EMV operation in progress
    /// where the reader's event concerns it): each does nothing until a subscriber overrides it.
    /// </summary>
    public class EmvEventsListener
    {
        /// <summary>
        /// Because the base body is empty, an error reaches nobody unless at least one registered
        /// listener overrides this; the operation argument lets a listener tie the error to the EMV
        /// operation it belongs to.
        /// </summary>
        public virtual void onError(Error errorState, string errorMessage, EmvOperationType operation) { }
        public virtual void onSessionInitialized(EmvOperationType targetOperation) { }
        /// <summary>
        /// The collection hands the same list instance to every listener in turn, so a listener
        /// that edits it changes what the listeners after it receive.
        /// </summary>
        public virtual void onRequestSelectApplication(List<string> appList) { }
        public virtual void onReturnCAPKList(List<CAPK> capkList) { }
        public virtual void onReturnUpdateCAPKResult(bool isSuccess) { }
        public virtual void onRequestFinalConfirm() { }
        public virtual void onBTConnected() { }
        public virtual void onBTDisconnected() { }
        public virtual void onDeviceHere(bool isHere) { }
        public virtual void onUsbConnected(EmvOperationType targetOperation) { }
        public virtual void onUsbDisconnected() { }
        public virtual void onWaitingForCard(CheckCardMode checkCardMode) { }
        public virtual void onReturnTransactionResult(TransactionResult transResult) { }
        public virtual void onReturnBatchData(string tlv) { }
        /// <summary>
        /// decodeData is likewise one dictionary shared by all listeners for a single event; a
        /// change made to it is seen by every listener called later for that event.
        /// </summary>
        public virtual void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData) { }
        public virtual void onRequestDisplayText(DisplayText displayText) { }
        /// <summary>
        /// The TLV and card fields arrive as plain strings, exactly as the collection forwards
        /// them; nothing in this base stores, checks or clears them.
        /// </summary>
        public virtual void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber) { }
        public virtual void onReturnCancelCheckCardResult(bool isSuccess) { }
        public virtual void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data) { }
        public virtual void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data) { }
        public virtual void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable) { }
        public virtual void onReturnReversalData(string tlv) { }
        public virtual void onReturnAmountConfirmResult(bool isConfirmed) { }
        public virtual void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data) { }
        public virtual void onReturnPrintResult(PrintResult printResult) { }
        public virtual void onReturnAmount(Dictionary<string, string> data) { }
        public virtual void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data) { }
        public virtual void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus) { }
        public virtual void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data) { }
        public virtual void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data) { }
        public virtual void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value) { }
        public virtual void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data) { }
        public virtual void onReturnEnableInputAmountResult(bool isSuccess) { }
        public virtual void onReturnCAPKDetail(CAPK capk) { }
        public virtual void onReturnCAPKLocation(string location) { }
        public virtual void onReturnEmvReportList(Dictionary<string, string> data) { }
        public virtual void onReturnEmvReport(string tlv) { }
        public virtual void onReturnDisableInputAmountResult(bool isSuccess) { }
        public virtual void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber) { }
        public virtual void onReturnEmvCardDataResult(bool isSuccess, string tlv) { }
        public virtual void onReturnEmvCardNumber(bool isSuccess, string cardNumber) { }
        public virtual void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data) { }
        /// <summary>
        /// atr and atrLength come as separate values; nothing here relates one to the other.
        /// </summary>
        public virtual void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength) { }
        public virtual void onReturnPowerOffIccResult(bool isSuccess) { }
        public virtual void onReturnApduResult(bool isSuccess, Dictionary<string, object> data) { }
        public virtual void onRequestPinEntry(PinEntrySource pinEntrySource) { }
        public virtual void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType) { }
        public virtual void onReturnEnableAccountSelectionResult(bool isSuccess) { }
        public virtual void onReturnDisableAccountSelectionResult(bool isSuccess) { }
        public virtual void onReturnControlLEDResult(bool isSuccess, string errorMessage) { }
        public virtual void onReturnVasResult(VASResult result, Dictionary<string, object> data) { }
        public virtual void onRequestStartEmv() { }
        public virtual void onEnterStandbyMode() { }
        public virtual void onRequestTerminalTime() { }
        public virtual void onRequestClearDisplay() { }
        /// <summary>
        /// index and isReprint are passed straight through; the base keeps no print state, so any
        /// reprint tracking lives in the overriding listener.
        /// </summary>
        public virtual void onRequestPrintData(int index, bool isReprint) { }
        /// <summary>
        /// An override never needs to call the base method, since every base body here is empty and
        /// the class has no fields.
        /// </summary>
        public virtual void onPrintDataCancelled() { }    }
}
