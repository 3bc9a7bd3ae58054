using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ManagedCommon.Commands;
using ManagedCommon.Enum;
using ManagedCommon.Utils;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// One control of the form ribbon: what it shows (label, images, tooltip, enabled, visible) and what a click
    /// sends to the host through its bridge, chosen by its Type.
    /// </summary>
    public class ControlData : INotifyPropertyChanged
    {
        private string _label;
        private bool _isEnabled = true;
        private Visibility _visibility = Visibility.Visible;

        public event PropertyChangedEventHandler PropertyChanged;

        public ControlData()
        {
            Command = new DelegateCommand<object>(ControlDataCmdHandler);
        }

        public string Label
        {
            get => _label;
            set
            {
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Label)));
                }
            }
        }

        public Uri LargeImage { get; set; }
        public Uri SmallImage { get; set; }
        public RibbonLinkType Type { get; set; }
        public string CmdValue { get; set; }
        public Wpf2QBForms Connect2Bridge { get; set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipDescription { get; set; }

        /// <summary>The usage-tracking id reported to the host after a click; 0 reports nothing.</summary>
        public int TrackId { get; set; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }

        public Visibility Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Visibility)));
                }
            }
        }

        /// <summary>The click, bound by the ribbon's views.</summary>
        public ICommand Command { get; }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Sends the click to the host by Type; a toggle sends its new state (the command parameter, 1 or 0) as the
        /// form property named by CmdValue.
        /// </summary>
        protected virtual void ControlDataCmdHandler(object param)
        {
            switch (Type)
            {
                case ControlType.QBCmd:
                    Connect2Bridge.InvokeQBCmd(CmdValue);
                    break;
                case ControlType.MenuCmd:
                    Connect2Bridge.InvokeMenuCmd(CmdValue);
                    break;
                case ControlType.ToggleBtn:
                    Connect2Bridge.InvokePropertyChanged(Convert.ToInt16(param).ToString(), CmdValue);
                    break;
                case ControlType.LandedCostBtnCmd:
                    Connect2Bridge.HandleLandedCostBtn(CmdValue);
                    break;
                case ControlType.LandedCostUnApplyCmd:
                    Connect2Bridge.HandleLandedCostUnApplyBtn();
                    break;
                case ControlType.PrintWithoutLandedCost:
                    Connect2Bridge.HandlePrintWithoutLandedCostMenu();
                    break;
                case ControlType.ImportBillCmd:
                    // The host shows its own warning, and the import does not start, when the user may not enter bills.
                    if (!Connect2Bridge.ShowNativeBillPermissionsWarning())
                        Connect2Bridge.InvokeQBCmd(CmdValue);
                    break;
            }
            TrackEvent();
        }

        protected void TrackEvent()
        {
            if (TrackId != 0)
                new ProxyToQb().TrackEvent(TrackId + " " + CmdValue);
        }
    }
}
