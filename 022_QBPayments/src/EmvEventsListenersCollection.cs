/*
 * Fans each card-reader event out to the listeners registered by name, in registration order,
 * calling the same-named EmvEventsListener method on each. Registration and removal share one lock
 * with the dispatch path, but dispatch holds it only long enough to copy the listener list, then
 * calls the listeners unlocked on the caller's thread. Each public on... method is a one-line
 * wrapper that captures its arguments and hands a lambda to the private dispatcher, so every
 * listener of one event receives the very same argument objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bbpos.BBDevice.ClassicDesktop;

namespace QBPayments
{
    /// <summary>The subscribers to the card reader's events, by name: each event goes to every one, in the order they registered.</summary>
    public class EmvEventsListenersCollection
    {
        /// <summary>
        /// A list of name/listener pairs rather than a dictionary, so dispatch order follows
        /// registration order; RegisterListener keeps each name present at most once.
        /// </summary>
        private readonly List<KeyValuePair<string, EmvEventsListener>> m_listeners = new List<KeyValuePair<string, EmvEventsListener>>();

        /// <summary>Registers a listener under a name, replacing the one registered under it before.</summary>
        public void RegisterListener(string name, EmvEventsListener listener)
        {
            // The lock is held across both the remove and the add, so a concurrent dispatch or
            // registration never sees the name missing or doubled partway through.
            lock (m_listeners)
            {
                // Dropping the old entry first means re-registering a name moves it to the end:
                // registering A, then B, then A again leaves the order B, A. The nested call takes
                // the same lock again, which C# lock allows on the same thread.
                UnRegisterListener(name);
                // Only the name is unique: the same listener instance registered under two names
                // is called twice for every event.
                m_listeners.Add(new KeyValuePair<string, EmvEventsListener>(name, listener));
            }
        }

        /// <summary>
        /// Removes every entry with that name; an unknown name removes nothing.
        /// </summary>
        public void UnRegisterListener(string name)
        {
            // Runs under the same lock as registration and as the snapshot in Each, so a removal
            // never overlaps a copy of the list.
            lock (m_listeners)
                m_listeners.RemoveAll(entry => entry.Key == name);
        }

        /// <summary>
        /// This is the single dispatch path for every wrapper below, so ordering and locking for
        /// all events are decided here.
        /// </summary>
        private void Each(Action<EmvEventsListener> handle)
        {
            List<EmvEventsListener> listeners;
            // Copying the listeners under the lock lets a listener register or unregister during
            // dispatch without the foreach below hitting a list modified mid-enumeration; such a
            // change takes effect from the next event, not the current one.
            lock (m_listeners)
                listeners = m_listeners.Select(entry => entry.Value).ToList();
            // Handlers run without the lock, so a slow listener does not hold up registration. An
            // exception thrown by one listener leaves this loop, and the listeners after it do not
            // get that event.
            foreach (EmvEventsListener listener in listeners)
                handle(listener);
        }

        /// <summary>
        /// The operation value goes unchanged to every listener; with no listeners registered, this
        /// and each wrapper below do nothing.
        /// </summary>
        public void onError(Error errorState, string errorMessage, EmvOperationType operation) { Each(listener => listener.onError(errorState, errorMessage, operation)); }
        public void onSessionInitialized(EmvOperationType targetOperation) { Each(listener => listener.onSessionInitialized(targetOperation)); }
        /// <summary>
        /// appList is the same List object for all listeners, not a copy per listener.
        /// </summary>
        public void onRequestSelectApplication(List<string> appList) { Each(listener => listener.onRequestSelectApplication(appList)); }
        public void onReturnCAPKList(List<CAPK> capkList) { Each(listener => listener.onReturnCAPKList(capkList)); }
        public void onReturnUpdateCAPKResult(bool isSuccess) { Each(listener => listener.onReturnUpdateCAPKResult(isSuccess)); }
        public void onRequestFinalConfirm() { Each(listener => listener.onRequestFinalConfirm()); }
        public void onBTConnected() { Each(listener => listener.onBTConnected()); }
        public void onBTDisconnected() { Each(listener => listener.onBTDisconnected()); }
        public void onDeviceHere(bool isHere) { Each(listener => listener.onDeviceHere(isHere)); }
        public void onUsbConnected(EmvOperationType targetOperation) { Each(listener => listener.onUsbConnected(targetOperation)); }
        public void onUsbDisconnected() { Each(listener => listener.onUsbDisconnected()); }
        public void onWaitingForCard(CheckCardMode checkCardMode) { Each(listener => listener.onWaitingForCard(checkCardMode)); }
        public void onReturnTransactionResult(TransactionResult transResult) { Each(listener => listener.onReturnTransactionResult(transResult)); }
        public void onReturnBatchData(string tlv) { Each(listener => listener.onReturnBatchData(tlv)); }
        /// <summary>
        /// decodeData is passed by reference to each listener in turn, so a change made by an
        /// earlier listener is visible to later ones.
        /// </summary>
        public void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData) { Each(listener => listener.onReturnCheckCardResult(checkCardResult, decodeData)); }
        public void onRequestDisplayText(DisplayText displayText) { Each(listener => listener.onRequestDisplayText(displayText)); }
        /// <summary>
        /// All four strings go to every registered listener as they are; nothing here filters which
        /// listeners receive the card fields.
        /// </summary>
        public void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber) { Each(listener => listener.onRequestOnlineProcess(tlv, cardData, expiryDate, cardNumber)); }
        public void onReturnCancelCheckCardResult(bool isSuccess) { Each(listener => listener.onReturnCancelCheckCardResult(isSuccess)); }
        public void onReturnEncryptPinResult(bool isSuccess, Dictionary<string, string> data) { Each(listener => listener.onReturnEncryptPinResult(isSuccess, data)); }
        public void onReturnEncryptDataResult(bool isSuccess, Dictionary<string, string> data) { Each(listener => listener.onReturnEncryptDataResult(isSuccess, data)); }
        public void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable) { Each(listener => listener.onReturnDeviceInfo(deviceInfoTable)); }
        public void onReturnReversalData(string tlv) { Each(listener => listener.onReturnReversalData(tlv)); }
        public void onReturnAmountConfirmResult(bool isConfirmed) { Each(listener => listener.onReturnAmountConfirmResult(isConfirmed)); }
        public void onReturnPinEntryResult(PinEntryResult pinEntryResult, Dictionary<string, string> data) { Each(listener => listener.onReturnPinEntryResult(pinEntryResult, data)); }
        public void onReturnPrintResult(PrintResult printResult) { Each(listener => listener.onReturnPrintResult(printResult)); }
        public void onReturnAmount(Dictionary<string, string> data) { Each(listener => listener.onReturnAmount(data)); }
        public void onReturnUpdateGprsSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data) { Each(listener => listener.onReturnUpdateGprsSettingsResult(isSuccess, data)); }
        public void onReturnUpdateTerminalSettingResult(TerminalSettingStatus terminalSettingStatus) { Each(listener => listener.onReturnUpdateTerminalSettingResult(terminalSettingStatus)); }
        public void onReturnUpdateWiFiSettingsResult(bool isSuccess, Dictionary<string, TerminalSettingStatus> data) { Each(listener => listener.onReturnUpdateWiFiSettingsResult(isSuccess, data)); }
        public void onReturnReadGprsSettingsResult(bool isSuccess, Dictionary<string, object> data) { Each(listener => listener.onReturnReadGprsSettingsResult(isSuccess, data)); }
        public void onReturnReadTerminalSettingResult(TerminalSettingStatus terminalSettingStatus, string value) { Each(listener => listener.onReturnReadTerminalSettingResult(terminalSettingStatus, value)); }
        public void onReturnReadWiFiSettingsResult(bool isSuccess, Dictionary<string, object> data) { Each(listener => listener.onReturnReadWiFiSettingsResult(isSuccess, data)); }
        public void onReturnEnableInputAmountResult(bool isSuccess) { Each(listener => listener.onReturnEnableInputAmountResult(isSuccess)); }
        public void onReturnCAPKDetail(CAPK capk) { Each(listener => listener.onReturnCAPKDetail(capk)); }
        public void onReturnCAPKLocation(string location) { Each(listener => listener.onReturnCAPKLocation(location)); }
        public void onReturnEmvReportList(Dictionary<string, string> data) { Each(listener => listener.onReturnEmvReportList(data)); }
        public void onReturnEmvReport(string tlv) { Each(listener => listener.onReturnEmvReport(tlv)); }
        public void onReturnDisableInputAmountResult(bool isSuccess) { Each(listener => listener.onReturnDisableInputAmountResult(isSuccess)); }
        public void onReturnPhoneNumber(PhoneEntryResult phoneEntryResult, string phoneNumber) { Each(listener => listener.onReturnPhoneNumber(phoneEntryResult, phoneNumber)); }
        public void onReturnEmvCardDataResult(bool isSuccess, string tlv) { Each(listener => listener.onReturnEmvCardDataResult(isSuccess, tlv)); }
        public void onReturnEmvCardNumber(bool isSuccess, string cardNumber) { Each(listener => listener.onReturnEmvCardNumber(isSuccess, cardNumber)); }
        public void onReturnInjectSessionKeyResult(bool isSuccess, Dictionary<string, string> data) { Each(listener => listener.onReturnInjectSessionKeyResult(isSuccess, data)); }
        /// <summary>
        /// ksn, atr and atrLength are forwarded as separate values; nothing here checks atrLength
        /// against atr.
        /// </summary>
        public void onReturnPowerOnIccResult(bool isSuccess, string ksn, string atr, int atrLength) { Each(listener => listener.onReturnPowerOnIccResult(isSuccess, ksn, atr, atrLength)); }
        public void onReturnPowerOffIccResult(bool isSuccess) { Each(listener => listener.onReturnPowerOffIccResult(isSuccess)); }
        public void onReturnApduResult(bool isSuccess, Dictionary<string, object> data) { Each(listener => listener.onReturnApduResult(isSuccess, data)); }
        public void onRequestPinEntry(PinEntrySource pinEntrySource) { Each(listener => listener.onRequestPinEntry(pinEntrySource)); }
        public void onReturnAccountSelectionResult(AccountSelectionResult accountSelectionResult, int selectedAccountType) { Each(listener => listener.onReturnAccountSelectionResult(accountSelectionResult, selectedAccountType)); }
        public void onReturnEnableAccountSelectionResult(bool isSuccess) { Each(listener => listener.onReturnEnableAccountSelectionResult(isSuccess)); }
        public void onReturnDisableAccountSelectionResult(bool isSuccess) { Each(listener => listener.onReturnDisableAccountSelectionResult(isSuccess)); }
        public void onReturnControlLEDResult(bool isSuccess, string errorMessage) { Each(listener => listener.onReturnControlLEDResult(isSuccess, errorMessage)); }
        public void onReturnVasResult(VASResult result, Dictionary<string, object> data) { Each(listener => listener.onReturnVasResult(result, data)); }
        public void onRequestStartEmv() { Each(listener => listener.onRequestStartEmv()); }
        public void onEnterStandbyMode() { Each(listener => listener.onEnterStandbyMode()); }
        public void onRequestTerminalTime() { Each(listener => listener.onRequestTerminalTime()); }
        public void onRequestClearDisplay() { Each(listener => listener.onRequestClearDisplay()); }
        public void onRequestPrintData(int index, bool isReprint) { Each(listener => listener.onRequestPrintData(index, isReprint)); }
        /// <summary>
        /// The wrappers return nothing and report no per-listener outcome; a caller learns of a
        /// listener's failure only through an exception that escapes Each.
        /// </summary>
        public void onPrintDataCancelled() { Each(listener => listener.onPrintDataCancelled()); }    }
}
