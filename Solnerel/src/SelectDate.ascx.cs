/*
 * Date picker built from year, month and day drop-downs. Each part reads or writes its list's
 * SelectedValue, and Date combines them. SetDate picks the year and month first and refills the
 * day list for them before choosing the day, because the day must already be in the list. A year
 * change refills the days the same way.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class SelectDate : System.Web.UI.UserControl
{
    private void FillDays(int month, int year)
    {
        ddlDay.Items.Clear();
        // DaysInMonth throws for a month outside 1–12, so year and month must be chosen first.
        for (short i = 1; i <= DateTime.DaysInMonth(year, month); i++)
        {
            ListItem li = new ListItem(i.ToString(), i.ToString());
            ddlDay.Items.Add(li);
        }
    }

    public void SetDate(DateTime date)
    {
        Year = date.Year;
        Month = date.Month;
        FillDays(Month, Year);
        Day = date.Day;
    }


   public int Day
   {
      get
      {
         return Convert.ToInt32(ddlDay.SelectedValue);
      }
      set
      {
         // ListControl throws when the value is not one of its items, e.g. day 31 while April's
         // days are listed.
         ddlDay.SelectedValue = value.ToString();
      }
   }

   public int Month
   {
      get
      {
         return Convert.ToInt32(ddlMonth.SelectedValue);
      }
      set
      {
         ddlMonth.SelectedValue = value.ToString();
      }
   }

   public int Year
   {
      get
      {
         return Convert.ToInt32(ddlYear.SelectedValue);
      }
      set
      {
         ddlYear.SelectedValue = value.ToString();
      }
   }

   public DateTime Date
   {
      get
      {
         // Throws if the three values do not form a valid date.
         return new DateTime(Year, Month, Day);
      }
   }

   /// <summary>
   /// An overload that takes a format; it does not override object.ToString().
   /// </summary>
   public string ToString(string format)
   {
      return Date.ToString(format);
   }

   protected void Page_Load(object sender, EventArgs e)
   {
   }

   protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
   {
       // The chosen day is kept, or the month's last day where the new year has fewer (29 February).
       int day = Day;
       FillDays(Month, Year);
       Day = Math.Min(day, DateTime.DaysInMonth(Year, Month));
   }
}
