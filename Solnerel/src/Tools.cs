/*
 * Turns Pages enum values into .aspx file names and decides whether a requested path needs a
 * login, by matching it against PagesLocked. The nested DateText class formats dates in Bulgarian,
 * using its own weekday numbering in which 0 is Sunday and 1 to 6 are Monday to Saturday.
 */
using System;
using System.Linq;
using System.Web.UI;

using Solnerel;

namespace Solnerel
{
	public static class Tools
	{
		/// <summary>
		/// Pages.MyAdverts gives "MyAdverts.aspx".
		/// </summary>
		public static string PageManager(Pages page) { return page.ToString() + ".aspx"; }

		/// <summary>
		/// This is a case-sensitive substring test, so "/x/MyAdverts.aspx?id=1" needs a login.
		/// "UserProfilePrivate.aspx" does not, because it does not contain "UserProfile.aspx".
		/// </summary>
		public static bool NeedLogIn(string page)
		{
			foreach (Pages p in PagesLocked)
				if (page.Contains(PageManager(p))) return true;
			return false;
		}

		/// <summary>
		/// The list NeedLogIn checks against.
		/// </summary>
		public static Pages[] PagesLocked = new Pages[]{Pages.UserProfile, Pages.AccountProperty, Pages.AccountPropertyB,
														Pages.AdvertsBuy, Pages.MyAdverts, Pages.MySearch, Pages.AccountProperty};
		

		public class DateText
		{
			/// <summary>
			/// Months 1 to 12 map to names; any other number returns an empty string.
			/// </summary>
			public static string GetMonthName(int month)
			{
				string mon = string.Empty;
				switch (month)
				{
					case 1: mon = "Януари"; break;
					case 2: mon = "Февруари"; break;
					case 3: mon = "Март"; break;
					case 4: mon = "Април"; break;
					case 5: mon = "Май"; break;
					case 6: mon = "Юни"; break;
					case 7: mon = "Юли"; break;
					case 8: mon = "Август"; break;
					case 9: mon = "Септември"; break;
					case 10:mon = "Октомври"; break;
					case 11:mon = "Ноември"; break;
					case 12:mon = "Декември"; break;
				}
				return mon;
			}

			/// <summary>
			/// Uses 0 for Sunday and 1 to 6 for Monday to Saturday; any other number returns an
			/// empty string.
			/// </summary>
			public static string GetDayName(int day)
			{
				string DName = string.Empty;
				switch (day)
				{
					case 1: DName = "Понеделник"; break;
					case 2: DName = "Вторник"; break;
					case 3: DName = "Сряда"; break;
					case 4: DName = "Четвъртък"; break;
					case 5: DName = "Петък"; break;
					case 6: DName = "Събота"; break;
					case 0: DName = "Неделя"; break;
				}
				return DName;
			}

			/// <summary>
			/// Sunday falls through to the default of 0, matching GetDayName's numbering.
			/// </summary>
			public static int GetDayOfWeek(DayOfWeek day)
			{
				int dayOfWeek = 0;
				switch (day)
				{
					case DayOfWeek.Monday: dayOfWeek = 1; break;
					case DayOfWeek.Tuesday: dayOfWeek = 2; break;
					case DayOfWeek.Wednesday: dayOfWeek = 3; break;
					case DayOfWeek.Thursday: dayOfWeek = 4; break;
					case DayOfWeek.Friday: dayOfWeek = 5; break;
					case DayOfWeek.Saturday: dayOfWeek = 6; break;
					default: dayOfWeek = 0; break;
				}
				return dayOfWeek;
			}

			/// <summary>
			/// Returns "weekday, day month year" with no padding; a Friday on the 5th of March
			/// starts "Петък, 5 Март ".
			/// </summary>
			public static string GetDate(DateTime date)
			{
				DayOfWeek DayW = date.DayOfWeek;
				int Month = date.Month;
				int Year = date.Year;

				string mon = GetMonthName(Month);
				string DName = GetDayName(GetDayOfWeek(DayW));

				return DName + ", " + date.Day.ToString() + " " + mon + " " + Year.ToString();
			}

			public static string GetDate2(DateTime date)
			{
				int Month = date.Month;
				int Year = date.Year;

				string mon = GetMonthName(Month);
				return date.Day.ToString() + " " + mon + " " + Year.ToString();
			}

			/// <summary>
			/// Nothing is padded, so day 5 of month 3 gives "5.3." followed by the year.
			/// </summary>
			public static string GetDateShort(DateTime date)
			{
				return date.Day.ToString() + "." + date.Month.ToString() + "." + date.Year.ToString();
			}
		}

		/// <summary>
		/// Each member name must match its page's file name, because PageManager builds the name
		/// with ToString.
		/// </summary>
		public enum Pages
		{
			Main, Default, UserProfile, UserProfilePrivate, 
			AccountProperty, AccountPropertyB, ForgotPass, ErrorPage, 
			Search, Offers, BannersExchange, SelectedProperties, 
			Emessages, Info, SmallAdvert, NewRegistration, AccountPrivate, 
			AccountCompany, AdvertsBuy, Adverts, MySearch, SearchSendTo, 
			OfferSendTo, MyAdverts, MyAccount, OffersB, ConnectWithUs, 
		}
	}
}
