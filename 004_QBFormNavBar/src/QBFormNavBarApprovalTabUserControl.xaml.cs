/*
 * Builds the approval tab of the form navigation bar from an approval event trail fetched for the
 * current transaction. When the control loads, UpdateApprovalData reads the static transaction id
 * and form type from QBFormNavBarFactory and asks FormsFeaturesBridge for JSON. It deserializes
 * that JSON and appends a date, name, time, action and optional comment element for each trail
 * entry to grey_block_stackPanel. When there is no id or no trail, the approval elements are
 * hidden and a "No approval info" line is added instead. On unload the handlers are detached and
 * the view model is notified.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QBFormNavBar.ViewModel;
using ManagedCommon.Utils.Tracing;
using QBFormNavBar.Model;
using Newtonsoft.Json;
using System.Globalization;

namespace QBFormNavBar
{
    /// <summary>
    /// Interaction logic for QBFormNavBarApprovalTabUserControl.xaml
    /// </summary>
    public partial class QBFormNavBarApprovalTabUserControl : UserControl
    {
        /// <summary>
        /// Set only by the view-model constructor, and read by the Unloaded handler to notify the
        /// view model.
        /// </summary>
        public QBFormNavBarApprovalTab ViewModel { get; set; }

        public QBFormNavBarApprovalTabUserControl()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// The as-cast leaves ViewModel null when the argument is not a QBFormNavBarApprovalTab,
        /// and DataContext is then null too.
        /// </summary>
        public QBFormNavBarApprovalTabUserControl(QBFormNavBarVMBase viewmodel) : this()
        {
            ViewModel = viewmodel as QBFormNavBarApprovalTab;
            DataContext = ViewModel;
        }

        /// <summary>
        /// The UserControl's Loaded event handler.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name = "e" > The event's args.</param>
        private void QBFormNavBarApprovalTabUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded event runs a full rebuild, which appends new elements without removing
            // any added earlier.
            UpdateApprovalData();
        }

        /// <summary>
        /// Updates the approval data.
        /// </summary>
        public void UpdateApprovalData()
        {
            try
            {
                // An empty or null transaction id takes the else branch, which hides the panel and
                // shows the draft message.
                if (!string.IsNullOrEmpty(QBFormNavBarFactory.txn_id))
                {
                    TraceMessage.Info("Approvals: Entered ApprovalsDataMgr::GetApprovalData");
                    // Int32.Parse throws on a non-numeric id, and the catch below then hides the
                    // panel without adding the draft message.
                    string approvalvDataJson = FormsFeaturesBridge.GetApprovalData(
                        Int32.Parse(QBFormNavBarFactory.txn_id));
                    TraceMessage.Info("Approvals: Exiting ApprovalsDataMgr::GetApprovalData");

                    // If the JSON is the literal null, eventTrailRoot is null and the next line
                    // throws into the catch.
                    EventTrailRootData eventTrailRoot = JsonConvert.DeserializeObject<EventTrailRootData>(approvalvDataJson);
                   
                    // A trail that is present but empty still makes the panel visible, with no
                    // entries under it.
                    if (eventTrailRoot.EventTrailData != null)
                    {
                        DisableApprovalPanel(Visibility.Visible);

                        // One color is parsed once and shared by the name and time lines of every
                        // entry.
                        Color nameTimeColor=(Color)ColorConverter.ConvertFromString("#FF8B8989");

                        for (int i = 0; i < eventTrailRoot.EventTrailData.Length; i++)
                        {
                            // This header text is overwritten on every pass, so after the loop it
                            // holds the last entry's user name.
                            txt_fromName.Text = eventTrailRoot.EventTrailData[i].UserName;
                            // TimeStamp must match yyyyMMddHHmmss.fff exactly, with a dot and
                            // three fractional digits, or ParseExact throws and the whole tab is
                            // hidden. The parsed value is marked UTC so that ToLocalTime below
                            // converts it.
                            DateTime time = DateTime.SpecifyKind(
                                            DateTime.ParseExact(eventTrailRoot.EventTrailData[i].TimeStamp,
                                            "yyyyMMddHHmmss.fff", CultureInfo.InvariantCulture
                                            ), DateTimeKind.Utc);
                            #region Date
                            TextBlock dateText = new TextBlock();
                            dateText.HorizontalAlignment = HorizontalAlignment.Left;
                            dateText.Margin = new System.Windows.Thickness(62, 10, 0, 0);
                            dateText.TextWrapping = System.Windows.TextWrapping.Wrap;
                            dateText.VerticalAlignment = VerticalAlignment.Top;
                            dateText.FontWeight = System.Windows.FontWeights.Bold;
                            Grid.SetRowSpan(dateText, 2);
                            dateText.FontFamily = new FontFamily("Arial");
                            // The invariant culture fixes month names and AM/PM markers to
                            // English, whatever the user's locale.
                            dateText.Text = time.ToLocalTime().ToString("MMM dd, yyyy", CultureInfo.InvariantCulture);
                            grey_block_stackPanel.Children.Add(dateText);
                            #endregion

                            #region Name frm
                            TextBlock nameText = new TextBlock();
                            nameText.HorizontalAlignment = HorizontalAlignment.Left;
                            nameText.Margin = new System.Windows.Thickness(10, 10, 0, 0);
                            nameText.TextWrapping = System.Windows.TextWrapping.Wrap;
                            nameText.VerticalAlignment = VerticalAlignment.Top;
                            nameText.FontWeight = System.Windows.FontWeights.Bold;
                            nameText.Foreground = new SolidColorBrush(nameTimeColor);
                            nameText.FontSize = 11;
                            Grid.SetRowSpan(nameText, 2);
                            nameText.FontFamily = new FontFamily("Arial");
                            nameText.Text = eventTrailRoot.EventTrailData[i].UserName;
                            grey_block_stackPanel.Children.Add(nameText);
                            #endregion

                            #region Time
                            TextBlock timeText = new TextBlock();
                            timeText.HorizontalAlignment = HorizontalAlignment.Left;
                            // The negative top margin of -13 pulls the time up toward the name
                            // line above it, and the 140 left offset places it beside the name
                            // rather than below.
                            timeText.Margin = new System.Windows.Thickness(140, -13, 0, 0);
                            timeText.TextWrapping = System.Windows.TextWrapping.Wrap;
                            timeText.VerticalAlignment = VerticalAlignment.Top;
                            timeText.FontWeight = System.Windows.FontWeights.Bold;
                            timeText.Foreground = new SolidColorBrush(nameTimeColor);
                            timeText.FontSize = 11;
                            Grid.SetRowSpan(timeText, 2);
                            timeText.FontFamily = new FontFamily("Arial");
                            timeText.Text = time.ToLocalTime().ToString("hh:mm tt", CultureInfo.InvariantCulture);
                            grey_block_stackPanel.Children.Add(timeText);
                            #endregion

                            #region Action
                            TextBlock actionText = new TextBlock();
                            actionText.HorizontalAlignment = HorizontalAlignment.Left;
                            actionText.Margin = new System.Windows.Thickness(10, 10, 0, 0);
                            actionText.TextWrapping = System.Windows.TextWrapping.Wrap;
                            actionText.VerticalAlignment = VerticalAlignment.Top;
                            actionText.FontWeight = System.Windows.FontWeights.Bold;
                            actionText.FontSize = 11;
                            Grid.SetRowSpan(actionText, 2);
                            actionText.FontFamily = new FontFamily("Arial");
                            // The match is exact and includes the trailing space. Only that text
                            // gets the form type appended, giving "Edited and approved the Bill"
                            // for a bill or "Edited and approved the PO" for a purchase order.
                            if (eventTrailRoot.EventTrailData[i].Action_taken != "Edited and approved the ")
                            {
                                actionText.Text = eventTrailRoot.EventTrailData[i].Action_taken;
                            }
                            else
                            {
                                // For any other form type getTxnTypeParam returns an empty string,
                                // so the text stays unchanged.
                                string txnType = getTxnTypeParam();
                                actionText.Text = eventTrailRoot.EventTrailData[i].Action_taken + txnType;
                            }
                            
                            grey_block_stackPanel.Children.Add(actionText);
                            #endregion

                            #region Comments
                            // The box is added only when the comment is non-empty, so entries
                            // without comments take less vertical space.
                            if (!String.IsNullOrEmpty(eventTrailRoot.EventTrailData[i].Comments))
                            {
                                // A read-only TextBox, unlike a TextBlock, lets the user select
                                // and scroll text within the fixed 200 by 50 area.
                                TextBox commentText = new TextBox();
                                commentText.HorizontalAlignment = HorizontalAlignment.Left;
                                commentText.Margin = new System.Windows.Thickness(5, 10, 0, 0);
                                commentText.TextWrapping = System.Windows.TextWrapping.Wrap;
                                commentText.Height = 50;
                                commentText.Width = 200;
                                commentText.Text = eventTrailRoot.EventTrailData[i].Comments;
                                commentText.IsReadOnly = true;
                                grey_block_stackPanel.Children.Add(commentText);
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        DisableApprovalPanel(Visibility.Hidden);
                        DisplayDraftMessage();
                    }
                }
                else
                {
                        DisableApprovalPanel(Visibility.Hidden);
                        DisplayDraftMessage();
                }
            }
            catch (Exception)
            {
                // Any failure, whether parsing, deserialization or the bridge call, hides the
                // approval elements. Elements already appended for earlier entries stay in the
                // hidden panel.
                DisableApprovalPanel(Visibility.Hidden);
            }
        }

        private void QBFormNavBarApprovalTabUserControl_Unloaded(object sender,
        RoutedEventArgs e)
        {
            // Remove handlers for Loaded and Unloaded events
            Loaded -= QBFormNavBarApprovalTabUserControl_Loaded;
            // Detaching both handlers means a later reload of this instance will not rebuild the
            // data.
            Unloaded -= QBFormNavBarApprovalTabUserControl_Unloaded;
            // Clear the context
            DataContext = null;
            // This throws if ViewModel was never set, for example after the parameterless
            // constructor.
            ViewModel.RibbonUserCtrlUnloaded();
        }

        /// <summary>
        /// Despite the name, the argument is applied as-is: Visible shows the five elements and
        /// Hidden hides them. Hidden still reserves their layout space, unlike Collapsed.
        /// </summary>
        public void DisableApprovalPanel(Visibility enabled)
        {
            txt_from_text.Visibility = enabled;
            txt_fromName.Visibility = enabled;
            gridSplitter.Visibility = enabled;
            grey_block_stackPanel.Visibility = enabled;            
            border_frame.Visibility = enabled;
        }

        /// <summary>
        /// The message goes into ItemHolder rather than the hidden stack panel, so it stays
        /// visible. Each call adds another copy.
        /// </summary>
        public void DisplayDraftMessage()
        {
            #region Draft message
            TextBlock draftMsgText = new TextBlock();
            draftMsgText.HorizontalAlignment = HorizontalAlignment.Left;
            draftMsgText.Margin = new System.Windows.Thickness(18, 33, 0, 0);
            draftMsgText.TextWrapping = System.Windows.TextWrapping.Wrap;
            draftMsgText.VerticalAlignment = VerticalAlignment.Top;
            draftMsgText.FontSize = 12;
            draftMsgText.FontWeight = System.Windows.FontWeights.Bold;
            Grid.SetRowSpan(draftMsgText, 2);
            draftMsgText.FontFamily = new FontFamily("Arial");
            draftMsgText.Text = "No approval info";
            ItemHolder.Children.Add(draftMsgText);
            #endregion
        }

        /// <summary>
        /// Maps the static form type to the noun appended to the edited-and-approved action. It
        /// returns an empty string for any type other than bill or purchase order.
        /// </summary>
        private string getTxnTypeParam()
        {
            string txnType = "";
            switch (QBFormNavBarFactory.type)
            {
                case FormType.FORM_BILL:
                    txnType = "Bill";
                    break;
                case FormType.FORM_PO:
                    txnType = "PO";
                    break;
            }
            return txnType;
        }
    }
}
