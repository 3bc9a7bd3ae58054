/*
 * Backs a top-customers-by-sales chart with its heading, axis title, date-filter options, a
 * caption for the loaded date range, and commands that open detail reports. Initialize must run
 * before the filter properties are read: it restores the saved filter and subscribes to the data
 * model's change events. The filter is held two ways: a display key in _filterViewSelection and an
 * internal key in _filterSelection, linked through the DateFilterEnum value. SetContinuationTask
 * passes a pending query to the data model and registers the model's GetData to handle its result.
 * When the model reports FinishedLoading, the caption is re-raised.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Commands;

namespace HomePageInsights.Model
{
	public class TopCustomersBySalesModel : BaseModel
	{
		#region Private Fields

		private TopCustomersBySalesDataModel _topCustomersBySalesDataModel =
					new TopCustomersBySalesDataModel();
		private ICommand _ILaunchTopCustomerReportCommand;
		private string _topCustomersControlHeading;
		private CollectionView _filterOptionList;
		private string _filterSelection;
		private string _filterViewSelection;
		private string _yAxisTitle = string.Empty;
		#endregion Private Fields

		#region Constructor

		public TopCustomersBySalesModel()
		{
			_yAxisTitle = DisplayStringResources.TopCustomersYAxisTitle;
			TopCustomersControlHeading = DisplayStringResources.TopCustomersLabelText;
			// The options are the keys of the display dictionary, so any chosen option can later
			// be looked up in that same dictionary.
			_filterOptionList = new ListCollectionView(InsightsRepository.Instance.DateFilterDisplayDictionary.Keys.ToList());
			_ILaunchTopCustomerReportCommand = new DelegateCommand<object>(LaunchTopCustomerCommandExecuted);
		}

		#endregion Constructor

		public void Initialize()
		{
			// An empty string means no preference has been saved yet.
			string selectedFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightTopCustomerBySaleFilterProperty, 0);
			// With no saved value, the display key of the default filter is used; First throws if
			// no entry maps to that default.
			_filterViewSelection = selectedFilter == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.Where(Key => Key.Value == StaticConstants.DefaultDateFilterEnum).First().Key.ToString() : selectedFilter;

			// A saved value that no longer matches a display key throws KeyNotFoundException here.
			DateFilterEnum filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
			_filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;

			// Removing before adding keeps the handler attached only once when Initialize is
			// called again.
			TopCustomersBySalesDataModel.PropertyChanged -= TopCustomersBySalesDataModelOnPropertyChanged;
			TopCustomersBySalesDataModel.PropertyChanged += TopCustomersBySalesDataModelOnPropertyChanged;
		}

		private void TopCustomersBySalesDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Only the FinishedLoading notification matters here, since that is when StartDate and
			// EndDate hold loaded values for the caption.
			if (string.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
			{
				base.NotifyPropertyChanged("TopCustomersFilterText");
				FinishedLoading();
			}
		}

		public ICommand LaunchTopCustomerReportCommand
		{
			get
			{
				return _ILaunchTopCustomerReportCommand;
			}
		}

		private void LaunchTopCustomerCommandExecuted(object o)
		{
			DateTime startDate = TopCustomersBySalesDataModel.StartDate;
			DateTime endDate = TopCustomersBySalesDataModel.EndDate;
			// Filters whose display key does not contain "day" (case-sensitive) start the report
			// on the first of the start month: a start on the 17th gives AddDays(-16).
			if (!FilterViewSelection.Contains("day"))
			{
				startDate = TopCustomersBySalesDataModel.StartDate;
				startDate = startDate.AddDays(-(startDate.Day - 1));
			}

			string link = "qbw:sales_customer_detail";
			DateFilterEnum dateFilter =
				InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
			int reportId = InsightsRepository.Instance.DateFilterReportIdDictionary[dateFilter];
			// Dates become yyyy/MM/dd: the dashes in the format are literal and then swapped for
			// slashes. Macro carries the report id mapped from the current filter.
			string s = "?Dates=" + FilterViewSelection + "&From=" + 
						startDate.ToString("yyyy-MM-dd").Replace("-","/") + "&To=" + endDate.ToString("yyyy-MM-dd").Replace("-", "/") + "&Macro=" + reportId;

			link += s;
			InsightsRepository.Instance.ExecuteCommand(link, EventType.GraphGlobalClicked);
		}

		public void CleanUp()
		{
			_topCustomersBySalesDataModel.CleanUp();
			FilterOptionList.Refresh();
		}

		public void SetContinuationTask(System.Collections.Generic.KeyValuePair<QueryItem,
			System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
		{
			_topCustomersBySalesDataModel.SetTask(queryKeyValuePair);
			// GetData is registered to run when this query's task succeeds.
			InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _topCustomersBySalesDataModel.GetData);
		}

		public object SelectedCustomerBarKey
		{
			set
			{	
				// A null selection is ignored. Any value that is not ChartData throws on the cast.
				if(value != null)
				{					
					ChartData cd = (ChartData)value;
					DateFilterEnum dateFilter =
						InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
					QBProxy.LaunchCustomizedReport(1046, 1, Convert.ToInt32(dateFilter), cd.RecNum);
				}				
			}
		}

		#region Public Properties

		public TopCustomersBySalesDataModel TopCustomersBySalesDataModel
		{
			get
			{
				return _topCustomersBySalesDataModel;
			}
		}

		public string TopCustomersControlHeading
		{
			get
			{
				return _topCustomersControlHeading;
			}
			set
			{
				_topCustomersControlHeading = value;
				base.NotifyPropertyChanged("TopCustomersControlHeading");
			}
		}

		public string TopCustomersFilterText
		{
			get
			{
				string filteredDateText = string.Empty;
				DateTime startDate = TopCustomersBySalesDataModel.StartDate;
				DateTime endDate = TopCustomersBySalesDataModel.EndDate;

				// DateTime.MinValue means the dates are not loaded yet, and the caption stays
				// empty.
				if (!startDate.Equals(DateTime.MinValue) && !endDate.Equals(DateTime.MinValue))
				{
					string dateFormat = DisplayStringResources.DateFormatToShow;
					// Filters containing "day" show only the start date, as does a range whose
					// start and end are the same.
					if (FilterViewSelection.Contains("day"))
					{
						filteredDateText = startDate.ToString(dateFormat);
					}
					else if (startDate == endDate)
					{
						filteredDateText = startDate.ToString(dateFormat);
					}
					else
					{
						filteredDateText = string.Format(DisplayStringResources.FilterDurationFormat, startDate.ToString(dateFormat), endDate.ToString(dateFormat));
					}
				}
				return filteredDateText;
			}
		}		

		public string YAxisTitle
		{
			get
			{
				return _yAxisTitle;
			}
		}

		public CollectionView FilterOptionList
		{
			get
			{
				return _filterOptionList;
			}
			set
			{
				_filterOptionList = value;
				base.NotifyPropertyChanged("FilterOptionList");
			}
		}

		public string FilterSelection
		{
			get
			{
				return _filterSelection;
			}
			set
			{
				_filterSelection = value;
			}
		}

		public string FilterViewSelection
		{
			get
			{
				return _filterViewSelection;
			}
			set
			{
				// An empty selection falls back to the default filter, like Initialize does.
				_filterViewSelection = value == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.Where(Key => Key.Value == StaticConstants.DefaultDateFilterEnum).First().Key.ToString() : value;

				InsightsRepository.Instance.TrackCarouselFilterChanged(_filterViewSelection);

				// The internal key is updated before the dirty widgets are refreshed.
				DateFilterEnum filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
				_filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
				// The selection is stored, so the next Initialize restores it.
				QBProxy.WriteUserDBPreferences(StaticConstants.InsightTopCustomerBySaleFilterProperty, _filterViewSelection);
				InsightsRepository.Instance.MarkWidgetDirty(1006);
				InsightsRepository.Instance.RefreshDirtyWidgets();
			}
		}
		#endregion Public Properties
	}
}
