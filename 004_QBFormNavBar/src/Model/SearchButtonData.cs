/*
 * Search button data holding the typed search text and a result-count label that starts as "0
 * Found". For the search-text link type, the command joins CmdValue, the text and a fixed source
 * marker, sends the result to the bridge and then tracks the event. Other link types fall back to
 * the base handler.
 */
using ManagedCommon.Enum;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QBFormNavBar.Model
{
    public class SearchButtonData : ButtonData, INotifyPropertyChanged
    {
        private string _searchText;
        private string _searchTextCount;
        public SearchButtonData() : base()
        {
            SearchTextCount = "0 Found";
        }

        /// <summary>
        /// Hides the inherited event. Because the class lists INotifyPropertyChanged again,
        /// bindings listening through that interface use this event, and only SearchText raises it.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                // Only setting the text to an empty string notifies listeners; other text and null
                // notify no one.
                if (value == "" && PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SearchText"));

            }
        }
        public string SearchTextCount
        {
            get { return _searchTextCount; }
            set
            {
                // Sets the label without any notification, so bound views do not refresh from this
                // setter.
                _searchTextCount = value;
            }
        }

        protected override void ControlDataCmdHandler(object param)
        {
			if (this.Type == RibbonLinkType.eQBSearchTextType)
			{
				string searchTextFrom = "&SearchTextFrom=WPF";

				// With CmdValue "A" and SearchText "b" the call sends "Ab&SearchTextFrom=WPF". A
				// null SearchText is joined as empty.
				Connect2Bridge.InvokeQBCmd(string.Concat(this.CmdValue, this.SearchText, searchTextFrom));

				this.TrackEvent();
			}
			else
                base.ControlDataCmdHandler(param);
        }

    }
}
