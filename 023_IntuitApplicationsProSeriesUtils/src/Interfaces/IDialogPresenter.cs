using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    /// <summary>
    /// The dialogs and help services a CLIENT asks for (see DialogPresenter).
    /// </summary>
    public interface IDialogPresenter
    {
        object DisplayWaitingDialog(Func<object> funcToRun, IntPtr parent);
        void DisplayWebBrowser(string title, string url, int width, int height, IntPtr parent);
        void DisplayAlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent);
        void DisplayErrorMessageDialog(string errorMessage, IntPtr parent);
        void DisplayErrorMessageDialog(string errorTitleMessage, string errorMessage, IntPtr parent);
        void DisplayErrorMessageDialog(List<HyperlinkedText> hyperLinkedTextList);
        void View2DBarcodeDialog(string title, string barcodeData);
        QuestionResponseStatus LaunchQuestionMessageDialog(string questionMessageHeading, string questionMessageContent, IntPtr parent);
        MessageResponseStatus LaunchMessageDialog(ButtonSelector buttonChoice, string titleText, string messageContent, IntPtr parent);
        uint LaunchWPFAlertDialog(OrderedDictionary buttonPairListWPF, string strText, string strTitle, IntPtr icon, Justify justify,
            JustifyTo justifyTo, string helpID, Action<string> launchHelpCenterFunc, uint style, bool okToBeepForWPF, IntPtr parent,
            string strCheckBoxText, ref bool? checkBox);
        void InitializeAppFabricInfrastructure(AppFabricInitInfo data);
        void ShutdownSelfHelpHost();
        uint LaunchSmartLook(SmartLookInitInfo data);
        uint LaunchSelfHelpHost(SelfHelpHostInitInfo data);
        void CloseSelfHelpHost();
        ConnectedServicesDialogButtonOptions DisplayExpiredSessionAlertMessageDialog(IntPtr parent, bool inOpenReturn);
        void DisplayNewFeaturesDialog(IntPtr parent);
    }

    /// <summary>The buttons a MessageDialog is asked for.</summary>
    public enum ButtonSelector
    {
        eOK,
        eClose,
        eContinueCancel,
        eOKCancel
    }

    /// <summary>The MessageDialog button the user chose; eResponseClose when the window was closed otherwise.</summary>
    public enum MessageResponseStatus
    {
        eResponseClose,
        eResponseOK,
        eResponseCancel,
        eResponseContinue
    }

    /// <summary>The QuestionMessageDialog answer; eResponseNo when the window was closed otherwise.</summary>
    public enum QuestionResponseStatus
    {
        eResponseNo,
        eResponseYes
    }

    /// <summary>Where the WPFAlertDialog's buttons stand.</summary>
    public enum Justify
    {
        Left,
        Center,
        Right
    }

    /// <summary>What the WPFAlertDialog's buttons are justified to: the whole dialog or the message text beside the icon.</summary>
    public enum JustifyTo
    {
        Dialog,
        Text
    }

    /// <summary>The choice made in the expired-session alert.</summary>
    public enum ConnectedServicesDialogButtonOptions
    {
        Cancel,
        SignIn
    }

    /// <summary>Where the help and widget hosts send their telemetry.</summary>
    public interface ITelemetrySink
    {
        string HfId { get; }

        void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);
    }

    /// <summary>The product and signed-in user the help host and the widgets run for.</summary>
    public class AppFabricInitInfo
    {
        public string ProductName { get; set; }
        public string AppId { get; set; }
        public string AppToken { get; set; }
        public string Environment { get; set; }
        public string CAN { get; set; }
        public string AuthId { get; set; }
        public string AuthKey { get; set; }
        public string RealmId { get; set; }
        public string UserName { get; set; }
        public string UserIdPseudonym { get; set; }
        public bool IsBasic { get; set; }
    }

    /// <summary>What the self-help host opens on.</summary>
    public class SelfHelpHostInitInfo
    {
        public string QuestionsUrl { get; set; }
        public string ScreenName { get; set; }
        public string SearchText { get; set; }
        public string HapId { get; set; }
    }

    /// <summary>The product a screen-share session is for.</summary>
    public class SmartLookInitInfo
    {
        public string ProductName { get; set; }
        public string ProductYear { get; set; }
        public string Environment { get; set; }
    }
}
