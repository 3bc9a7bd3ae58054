/*
 * Turns lists of dates into short chart labels and parses such labels back into dates. The static
 * constructor builds the "dd MMM" format and the lowercase month table that both methods use.
 */
using System;
using System.Collections.Generic;

namespace HomePageInsights.Utils
{
	public class DateFormatter
	{
		const char DateSeparator = ' ';
		const string DateFormatMMM = "MMM";
		static string DateSeparatorStr;
		static string DateFormatDDMMM;
		static string[] Months;

		public static List<string> GetProcessedDate(List<DateTime> dates)
		{
			List<string> displayList = new List<string>();
			int count = dates.Count;

			if (count > 0)
			{
				bool isSameMonth = true;
				// Only month numbers are compared, so months with the same number in different
				// years count as one month.
				for (int i = 1; i < count; i++)
				{
					var tempDate = dates[i];
					if (tempDate.Month != dates[i - 1].Month)
					{
						isSameMonth = false;
						break;
					}
				}

				if (isSameMonth)
				{
					foreach (DateTime dt in dates)
						displayList.Add(dt.ToString(DateFormatDDMMM));
				}
				else
				{
					foreach (DateTime dt in dates)
						displayList.Add(dt.ToString(DateFormatMMM));

					int day = dates[count - 1].Day;
					int daysInMonth = DateTime.DaysInMonth(dates[count - 1].Year, dates[count - 1].Month);
					// The last label gets its day unless that date is the month's last day, e.g.
					// the 15th of a 30-day month shows "15 ...".
					if (daysInMonth != day)
					{
						displayList[count - 1] = dates[count - 1].ToString(DateFormatDDMMM);
					}
				}
			}

			return displayList;
		}

		public static DateTime GetDateFromDdmmmOrMmm(string dateDDMMM, int yyyy)
		{
			bool dateContainSeparator = dateDDMMM.Contains(DateSeparatorStr);
			DateTime date;

			int dd = 0, mm = 0;
			string month = string.Empty;
			if (dateContainSeparator)
			{
				string[] s = dateDDMMM.Split(DateSeparator);
				dd = Convert.ToInt32(s[0]);
				month = s[1];
			}
			else
			{
				month = dateDDMMM;
			}

			month = month.ToLower();
			// mm counts up to the match, so "mar" gives 3. A name not in the table leaves mm at
			// 13, and the DateTime constructor then throws.
			foreach (string m in Months)
			{
				mm++;
				if (month.Equals(m))
					break;
			}

			// A label without a day, such as "feb", resolves to the month's last day in year yyyy.
			if (dd == 0)
				dd = DateTime.DaysInMonth(yyyy, mm);

			date = new DateTime(yyyy, mm, dd);
			return date;
		}

		static DateFormatter()
		{
			DateSeparatorStr = DateSeparator.ToString();
			DateFormatDDMMM = "dd" + DateSeparatorStr + DateFormatMMM;
			Months = new string[] { "jan", "feb", "mar", "apr", "may", "jun",
									"jul", "aug", "sep", "oct", "nov", "dec" };
		}
	}
}
