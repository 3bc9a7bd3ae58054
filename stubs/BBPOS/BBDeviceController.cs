// Stand-in for the card reader's SDK (Bbpos.BBDevice.ClassicDesktop): a USB card reader. It is a device, so it is not
// rebuilt: the reader (StandInReader) reports what it is told to (plugged in or not, its device information, its
// certificate authority keys, the card presented) and records each command it is sent. Events reach the listener at
// once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Stubs.CardReader;

namespace Bbpos.BBDevice.ClassicDesktop
{
    public enum CheckCardMode { SWIPE, INSERT, SWIPE_OR_INSERT, SWIPE_OR_INSERT_OR_TAP }
    public enum CheckCardResult { NONE, MSR, INSERTED_CARD, NO_CARD }
    public enum TransactionResult { APPROVED, DECLINED, TERMINATED, CANCEL, MULTIPLE_CARDS }
    public enum TransactionType { GOODS, REFUND }
    public enum CurrencyCharacter { DOLLAR }
    public enum EmvOption { START }
    public enum ConnectionMode { NONE, USB }
    public enum Error { DEVICE_BUSY, DEVICE_ALREADY_CONNECTED, USB_DEVICE_NOT_FOUND }
    public enum SessionError { INVALID_VENDOR_TOKEN }
    public enum DisplayText { }
    public enum PinEntryResult { }
    public enum PrintResult { }
    public enum TerminalSettingStatus { }
    public enum PhoneEntryResult { }
    public enum PinEntrySource { }
    public enum AccountSelectionResult { }
    public enum VASResult { }
    public enum BatteryStatus { }
    public enum NfcDetectCardResult { }
    public enum AmountInputType { }
    public enum ContactlessStatus { }
    public enum ContactlessStatusTone { }
    public enum DisplayPromptResult { }
    public enum FunctionKey { }
    public enum PowerSource { }
    public enum DeviceResetReason { }

    /// <summary>A certificate authority public key slot of the reader.</summary>
    public class CAPK
    {
        public string location;
        public string rid;
        public string index;
        public string exponent;
        public string modulus;
        public string checksum;
        public string size;
    }

    /// <summary>The reader's events, as this stand-in raises them.</summary>
    public interface BBDeviceControllerListener
    {
        void onUsbConnected();
        void onUsbDisconnected();
        void onDeviceHere(bool isHere);
        void onError(Error errorState, string errorMessage);
        void onSessionInitialized();
        void onSessionError(SessionError sessionError, string errorMessage);
        void onSessionReset();
        void onReturnDeviceInfo(Dictionary<string, string> deviceInfoTable);
        void onReturnCAPKList(List<CAPK> capkList);
        void onReturnUpdateCAPKResult(bool isSuccess);
        void onWaitingForCard(CheckCardMode checkCardMode);
        void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData);
        void onReturnCancelCheckCardResult(bool isSuccess);
        void onRequestSetAmount();
        void onRequestOnlineProcess(string tlv);
        void onReturnBatchData(string tlv);
        void onReturnTransactionResult(TransactionResult transResult);
    }

    public class BBDeviceController
    {
        private static BBDeviceController s_instance;

        private readonly BBDeviceControllerListener m_listener;
        private bool m_connected;
        private bool m_session;

        private BBDeviceController(BBDeviceControllerListener listener)
        {
            m_listener = listener;
        }

        /// <summary>The reader this controller talks to.</summary>
        public static StandInReader Reader { get; set; } = new StandInReader();

        public static BBDeviceController getInstance(BBDeviceControllerListener listener)
        {
            if (s_instance == null || s_instance.m_listener != listener)
                s_instance = new BBDeviceController(listener);
            return s_instance;
        }

        public void startUsb()
        {
            Reader.Sent.Add("startUsb");
            if (!Reader.Plugged)
                m_listener.onError(Error.USB_DEVICE_NOT_FOUND, "No reader is plugged in");
            else if (m_connected)
                m_listener.onError(Error.DEVICE_ALREADY_CONNECTED, "The reader is already connected");
            else
            {
                m_connected = true;
                m_listener.onUsbConnected();
            }
        }

        public void stopUsb()
        {
            Reader.Sent.Add("stopUsb");
            m_connected = m_session = false;
            m_listener.onUsbDisconnected();
        }

        public void isDeviceHere()
        {
            m_listener.onDeviceHere(m_connected);
        }

        public ConnectionMode getConnectionMode()
        {
            return m_connected ? ConnectionMode.USB : ConnectionMode.NONE;
        }

        public bool isSessionInitialized()
        {
            return m_session;
        }

        /// <summary>A session needs the vendor's token; the reader takes any it is given.</summary>
        public void initSession(string vendorToken)
        {
            Reader.Sent.Add("initSession");
            if (string.IsNullOrEmpty(vendorToken))
            {
                m_listener.onSessionError(SessionError.INVALID_VENDOR_TOKEN, "No vendor token");
                return;
            }
            m_session = true;
            m_listener.onSessionInitialized();
        }

        public void resetSession()
        {
            m_session = false;
            m_listener.onSessionReset();
        }

        public void getDeviceInfo()
        {
            m_listener.onReturnDeviceInfo(new Dictionary<string, string>(Reader.DeviceInfo));
        }

        public void getCAPKList()
        {
            m_listener.onReturnCAPKList(Reader.Capks.ToList());
        }

        /// <summary>Writes a key into the slot it names; fails when the reader has no such slot.</summary>
        public void updateCAPK(CAPK capk)
        {
            Reader.Sent.Add(string.Format("updateCAPK {0} {1} {2} {3}", capk.location, capk.rid, capk.index, capk.size));
            int slot = Reader.Capks.FindIndex(c => c.location == capk.location);
            if (slot >= 0)
                Reader.Capks[slot] = capk;
            m_listener.onReturnUpdateCAPKResult(slot >= 0);
        }

        /// <summary>
        /// Starts a transaction: the reader waits for the card presented. A swiped card is read at once; a chip card
        /// asks for the amount and then for online processing.
        /// </summary>
        public void startEmv(Dictionary<string, object> data)
        {
            Reader.Sent.Add("startEmv " + data["checkCardMode"]);
            m_listener.onWaitingForCard((CheckCardMode)data["checkCardMode"]);
            if (Reader.SwipeData != null)
                m_listener.onReturnCheckCardResult(CheckCardResult.MSR, new Dictionary<string, string>(Reader.SwipeData));
            else if (Reader.ChipTlv != null)
                m_listener.onRequestSetAmount();
            else
                m_listener.onReturnCheckCardResult(CheckCardResult.NO_CARD, new Dictionary<string, string>());
        }

        public void setAmount(Dictionary<string, object> data)
        {
            Reader.Sent.Add(string.Format("setAmount {0} {1}", data["amount"], data["currencyCode"]));
            m_listener.onRequestOnlineProcess(Reader.ChipTlv);
        }

        /// <summary>The issuer's answer: the card completes the transaction with the result it is told to give.</summary>
        public void sendOnlineProcessResult(string tlv)
        {
            Reader.Sent.Add("sendOnlineProcessResult " + tlv);
            if (Reader.BatchTlv != null)
                m_listener.onReturnBatchData(Reader.BatchTlv);
            m_listener.onReturnTransactionResult(Reader.Result);
        }

        public void cancelCheckCard()
        {
            Reader.Sent.Add("cancelCheckCard");
            m_listener.onReturnCancelCheckCardResult(true);
        }

        public void sendFinalConfirmResult(bool isConfirmed)
        {
            Reader.Sent.Add("sendFinalConfirmResult " + isConfirmed);
        }

        public void selectApplication(int index)
        {
            Reader.Sent.Add("selectApplication " + index);
        }

        public void cancelSelectApplication()
        {
            Reader.Sent.Add("cancelSelectApplication");
        }

        /// <summary>
        /// The tags of a BER-TLV string (hex), by tag in upper case, each value as hex. The reader's own tags for its
        /// encrypted track-2 equivalent (C2) and its key serial number (C0) are also given as encTrack2Eq and
        /// track2EqKsn.
        /// </summary>
        public static Dictionary<string, string> decodeTlv(string tlv)
        {
            var tags = new Dictionary<string, string>();
            int i = 0;
            tlv = tlv ?? string.Empty;
            while (i + 4 <= tlv.Length)
            {
                int start = i;
                i += 2;
                if ((Byte(tlv, start) & 0x1F) == 0x1F)
                {
                    // A multi-byte tag: its following bytes go on while their top bit is set.
                    while ((Byte(tlv, i) & 0x80) != 0)
                        i += 2;
                    i += 2;
                }
                string tag = tlv.Substring(start, i - start).ToUpperInvariant();
                int length = Byte(tlv, i);
                i += 2;
                if (length > 0x80)
                {
                    int count = length - 0x80;
                    length = int.Parse(tlv.Substring(i, count * 2), NumberStyles.HexNumber);
                    i += count * 2;
                }
                tags[tag] = tlv.Substring(i, length * 2);
                i += length * 2;
            }
            if (tags.ContainsKey("C2"))
                tags["encTrack2Eq"] = tags["C2"];
            if (tags.ContainsKey("C0"))
                tags["track2EqKsn"] = tags["C0"];
            return tags;
        }

        private static int Byte(string hex, int at)
        {
            return int.Parse(hex.Substring(at, 2), NumberStyles.HexNumber);
        }
    }
}

namespace Stubs.CardReader
{
    using global::Bbpos.BBDevice.ClassicDesktop;

    /// <summary>What the stand-in reader is told to report, and the commands it was sent.</summary>
    public class StandInReader
    {
        public bool Plugged { get; set; }
        public Dictionary<string, string> DeviceInfo { get; set; } = new Dictionary<string, string>();
        public List<CAPK> Capks { get; set; } = new List<CAPK>();

        /// <summary>A swiped card's decoded data (maskedPAN, expiryDate, encTrack2, ksn ...); null: no swiped card.</summary>
        public Dictionary<string, string> SwipeData { get; set; }

        /// <summary>A chip card's data for online processing (TLV); null: no chip card.</summary>
        public string ChipTlv { get; set; }

        /// <summary>The card's batch data after the issuer answered (TLV).</summary>
        public string BatchTlv { get; set; }

        public TransactionResult Result { get; set; }

        public List<string> Sent { get; } = new List<string>();

        /// <summary>A reader described by a JSON file with the properties above.</summary>
        public static StandInReader Load(string path)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<StandInReader>(System.IO.File.ReadAllText(path));
        }
    }
}
