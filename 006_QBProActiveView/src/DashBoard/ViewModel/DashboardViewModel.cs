/*
 * Drives the dashboard's alert header and handles the alert commands bound from the view. It reads
 * three alert collections (total, urgent and important) on a DashboardModel shared with its
 * creator. UpdateNumbers turns their counts into header text, color and weight, and publishes each
 * change through NotifyPropertyChanged. Dismissing an alert removes it from the collections,
 * recomputes the header, then raises DismissAlertClicked with the alert's ID. The action and link
 * commands pass a string from the alert to ExecuteQbCommand, which hands it to ProxyToQb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ManagedCommon;
using ManagedCommon.Commands;
using ManagedCommon.ErrorLogger;
using ManagedCommon.Utils;
using QBProActiveView.AlertTemplates;
using QBProActiveView.AlertsEngine;
using QBProActiveView.DashBoard.Model;

namespace QBProActiveView.DashBoard.ViewModel
{
    public class DashboardViewModel : ManagedCommon.BusienssObjects.BusinessBase
    {
        #region Fields
        /// <summary>
        /// Dismissals remove items from this object's collections in place, so any other holder of
        /// the same model sees the removals.
        /// </summary>
        private DashboardModel _dashboardModel = null;
        private string _totalAlertsCount = string.Empty;
        /// <summary>
        /// The leading space separates it from the count before it; UpdateNumbers adds "s" when the
        /// count is above one, so 2 gives "2 Important Alerts".
        /// </summary>
        private string _urgentAlertStr = " Important Alert";
        /// <summary>
        /// Also appended after a count, e.g. 3 gives "3 Total Alerts"; no plural step is applied to
        /// it.
        /// </summary>
        private string _totalAlertStr = " Total Alerts";
        private string _urgentAlertsCount = string.Empty;
        /// <summary>
        /// Created in the constructor and used only by ExecuteQbCommand.
        /// </summary>
        private ProxyToQb proxyToQb;
        #endregion
        
        #region EventHandlers
        /// <summary>
        /// Raised only after the model and header already reflect the dismissal, carrying the
        /// dismissed alert's ID.
        /// </summary>
        public event EventHandler<EventArgsString<string>> DismissAlertClicked;
        #endregion
        
        #region Properties
        /// <summary>
        /// Replacing the model here neither recomputes the counts nor raises a change notification.
        /// </summary>
        public DashboardModel DashboardModel
        {
            get { return _dashboardModel; }
            set { _dashboardModel = value; }
        }
        public string UrgentAlertsCount
        {
        	get 
        	{
        		return _urgentAlertsCount;
        	}
        	set
        	{
        		_urgentAlertsCount = value;
        		NotifyPropertyChanged("UrgentAlertsCount");
        	}
        }
        public string TotalAlertsCount
        {
        	get 
        	{ 
        		return _totalAlertsCount;
        	}
        	set
        	{
        		_totalAlertsCount = value;
        		NotifyPropertyChanged("TotalAlertsCount");
        	}
        }
        
        /// <summary>
        /// Starts black and normal; only the no-alerts case of UpdateNumbers sets these back to
        /// black and normal.
        /// </summary>
        private Brush _totalAlertsHeaderColor = Brushes.Black;
        public Brush TotalAlertsHeaderColor
        {
        	get 
        	{ 
        		return _totalAlertsHeaderColor;
        	}
        	set
        	{
        		_totalAlertsHeaderColor = value;
        		NotifyPropertyChanged("TotalAlertsHeaderColor");
        	}
        }
        
        private FontWeight _totalAlertsHeaderFontWeight = FontWeights.Normal;
        public FontWeight TotalAlertsHeaderFontWeight
        {
        	get 
        	{ 
        		return _totalAlertsHeaderFontWeight;
        	}
        	set
        	{
        		_totalAlertsHeaderFontWeight = value;
        		NotifyPropertyChanged("TotalAlertsHeaderFontWeight");
        	}
        }
        
        /// <summary>
        /// The command setters raise no change notification, so the view does not see a command
        /// replaced after binding.
        /// </summary>
        private ICommand _dismissAlertCommand= null;
        public ICommand DismissAlertCommand
        {
        	get { return _dismissAlertCommand; }
        	set { _dismissAlertCommand = value; }
        }
        private ICommand _doAlertActionCommand = null;
        public ICommand DoAlertActionCommand
        {
        	get { return _doAlertActionCommand; }
        	set { _doAlertActionCommand = value; }
        }
        private ICommand _doOpenAddContentLinkCommand = null;
        public ICommand DoOpenAddContentLinkCommand
        {
            get { return _doOpenAddContentLinkCommand; }
            set { _doOpenAddContentLinkCommand = value; }
        }
        #endregion

        #region CTors
        /// <summary>
        /// The model and its three collections must be non-null, because UpdateNumbers reads them
        /// immediately; this also sets the header text before the view binds.
        /// </summary>
        public DashboardViewModel(DashboardModel dashboardModel)
        {
            proxyToQb = new ProxyToQb();
            _dashboardModel = dashboardModel;
            _dismissAlertCommand = new DelegateCommand<object>(DismissAlert);
            _doAlertActionCommand = new DelegateCommand<object>(DoAlertAction);
            _doOpenAddContentLinkCommand = new DelegateCommand<object>(DoOpenAddContentLink);
            UpdateNumbers();
        }
        #endregion

        #region Exposed Methods
        /// <summary>
        /// Anything that is not an AlertTemplateItem, including null, is ignored without touching
        /// the model or raising the event.
        /// </summary>
        public void DismissAlert(Object parameter)
        {
     		AlertTemplateItem dismissedItem = parameter as AlertTemplateItem;
            if(dismissedItem == null) return;
            
       		// Removal must come before UpdateNumbers so the header counts exclude the dismissed
       		// alert, and before the event so handlers see the updated model.
       		RemoveDismissedItemFromCollections(dismissedItem); 
       		UpdateNumbers();
       		
			if (DismissAlertClicked != null)
			{
				DismissAlertClicked(this, new EventArgsString<string>(dismissedItem.ID)); 	
			}
		}
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Picks the header from the collection counts in order: no alerts; no urgent alerts;
        /// urgent alerts without important ones; both urgent and important. Each branch returns or
        /// ends, so only one applies.
        /// </summary>
        private void UpdateNumbers()
        {
        	// An empty total collection resets the style, so a bold colored header from earlier
        	// urgent alerts does not persist.
        	if (_dashboardModel.TotalAlertsCollection.Count <= 0)
            {
            	TotalAlertsCount = "There are no alerts";
            	TotalAlertsHeaderColor = Brushes.Black;
            	TotalAlertsHeaderFontWeight = FontWeights.Normal;
            	UrgentAlertsCount = string.Empty;
            	return;
            }
        	else
        	{
        		if (_dashboardModel.UrgentAlertsCollection.Count <= 0)
	            {
	            	// This case counts ImportantAlertsCollection rather than the total: important
	            	// 1 gives "1 Alert", important 4 gives "4 Total Alerts". Color and weight are
	            	// left as they were.
	            	if (_dashboardModel.ImportantAlertsCollection.Count == 1)
            		{
	            		TotalAlertsCount = "1 Alert";
	            		UrgentAlertsCount = string.Empty;
	            		return;
            		}
	            	else if (_dashboardModel.ImportantAlertsCollection.Count > 1)
	            	{
	            		StringBuilder temp = new StringBuilder(_dashboardModel.ImportantAlertsCollection.Count.ToString());
	            		temp.Append( _totalAlertStr);
	            		TotalAlertsCount = temp.ToString();
	            		UrgentAlertsCount = string.Empty;
	            		return;
	            	}
	            }
	        	// Reached here when urgent alerts exist but important ones do not; e.g. urgent 2
	        	// gives "2 Important Alerts", shown bold in the opaque 220,60,30 color.
	        	if (_dashboardModel.ImportantAlertsCollection.Count <= 0)
	            {
	            	StringBuilder temp = new StringBuilder(_dashboardModel.UrgentAlertsCollection.Count.ToString());
	            	temp.Append(_urgentAlertStr);                   
	            	if( _dashboardModel.UrgentAlertsCollection.Count > 1)
	            	{
	            		temp.Append("s");
	            	}
	            	TotalAlertsCount = temp.ToString();
	            	TotalAlertsHeaderColor = new SolidColorBrush(Color.FromArgb(255,220,60,30));
	            	TotalAlertsHeaderFontWeight = FontWeights.Bold;
	            	UrgentAlertsCount = string.Empty;
	            	return;
	            }
	            else if (_dashboardModel.TotalAlertsCollection.Count > 0)
	            {
	            	StringBuilder temp = new StringBuilder(_dashboardModel.TotalAlertsCollection.Count.ToString());
	            	temp.Append(_totalAlertStr);
	            	TotalAlertsCount = temp.ToString();
	            	
	            	// The bar and spaces set the urgent part apart from the total text that the
	            	// view shows beside it.
	            	StringBuilder tempUrgent = new StringBuilder("|    ");
	            	tempUrgent.Append(_dashboardModel.UrgentAlertsCollection.Count.ToString());
	            	tempUrgent.Append(_urgentAlertStr);
	            	if( _dashboardModel.UrgentAlertsCollection.Count > 1)
	            	{
	            		tempUrgent.Append("s");
	            	}
	            	
	            	UrgentAlertsCount = tempUrgent.ToString();
	            }
        	}
        }
        
		/// <summary>
		/// Each collection is checked on its own because one alert can be listed in several of
		/// them.
		/// </summary>
		private void RemoveDismissedItemFromCollections(AlertTemplateItem dismissedItem)
		{
			//remove the dismissed item from all the collections
            if (_dashboardModel.ImportantAlertsCollection.Contains(dismissedItem))
			{
				_dashboardModel.ImportantAlertsCollection.Remove(dismissedItem);
			}
			if (_dashboardModel.UrgentAlertsCollection.Contains(dismissedItem))
			{
				_dashboardModel.UrgentAlertsCollection.Remove(dismissedItem);
			}
			if (_dashboardModel.TotalAlertsCollection.Contains(dismissedItem))
			{
				_dashboardModel.TotalAlertsCollection.Remove(dismissedItem);
			}
		}
        
        /// <summary>
        /// Bound to DoAlertActionCommand; a parameter that is not an AlertTemplateItem does
        /// nothing.
        /// </summary>
        private void DoAlertAction(object parameter)
        {
        	AlertTemplateItem alertTemplateItem = parameter as AlertTemplateItem;
			if (alertTemplateItem == null) 
				return;
			
			ExecuteQbCommand(alertTemplateItem.Action);
        }
        
        /// <summary>
        /// Bound to DoOpenAddContentLinkCommand; works like DoAlertAction but passes the alert's
        /// AdditionalContentLink.
        /// </summary>
        private void DoOpenAddContentLink(object parameter)
        {
        	AlertTemplateItem alertTemplateItem = parameter as AlertTemplateItem;
			if (alertTemplateItem == null) 
				return;
		
			ExecuteQbCommand(alertTemplateItem.AdditionalContentLink);
        }
        
        /// <summary>
        /// Strings containing "qbw:" anywhere run as product commands; everything else opens in the
        /// browser. A null action, as from an alert with no Action or no link, is ignored.
        /// </summary>
        private void ExecuteQbCommand(string action)
        {
        	if (action == null)
        		return;
        	// String.Contains is ordinal and case-sensitive, so "QBW:" in upper case is sent to
        	// the browser.
        	if (action.Contains("qbw:")) 
    			proxyToQb.ExecQBCommand(action);
		    else
		        proxyToQb.LaunchQBBrowser(action);	
        }
        #endregion
    }
}
