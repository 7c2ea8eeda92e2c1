using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Solnerel;

namespace Solnerel.user_controls
{
    public class ucRadioListBoxNomenkl : System.Web.UI.UserControl
    {
        protected Label lblTitle;
        protected RadioButtonList lbData;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// заглавие на списъка
        /// </summary>
        public string szTitle
        {
            set
            {
                lblTitle.Text = value;
            }

            get
            {
                return lblTitle.Text;
            }
        }

        /// <summary>
        /// Задаване и взимане на избрано Nomenklatura value; 
        /// проблема е, че в .NET 2.0 не може просто с DropDownList1.SelectedValue = szValue
        /// </summary>
        public string szSelected
        {
            get
            {
                return lbData.SelectedValue;
            }
            set
            {
                // Selection goes by index looked up through Nomekl.GetIndex instead of assigning
                // SelectedValue; an unmatched value leaves the index at -1.
                lbData.SelectedIndex = Nomekl.GetIndex(lbData.Items, value);

                // An unmatched value falls back to the first item's value. With an empty list,
                // Items[0] throws ArgumentOutOfRangeException.
                if (lbData.SelectedIndex == -1)
                {
                    szSelected = lbData.Items[0].Value;
                }
            }
        }

        /// <summary>
        /// За оформенето.... броя на колоните, в който да се показват опциите
        /// </summary>
        public int RepeatColumnsCount
        {
            get
            {
                return lbData.RepeatColumns;   
            }
            set
            {
                lbData.RepeatColumns = value;
            }
        }

        /// <summary>
        /// За оформенето.... Посоката в която да се показват елементите. По подразбиране е първо по колона
        /// </summary>
        public RepeatDirection RepeatColumnsDirection
        {
            get
            {
                return lbData.RepeatDirection;
            }
            set
            {
                lbData.RepeatDirection = value;
            }
        }

        /// <summary>
        /// Дава и взема width на целия списък
        /// </summary>
        public int nWidth
        {
            get
            {
                // Unit.Value is a double and is truncated, and the unit type is ignored, so a
                // width of 50% reads back as 50.
                return (int)lbData.Width.Value;
            }
            set
            {
                // An int becomes a pixel Unit here.
                lbData.Width = value;
            }
        }

        /// <summary>
        /// Попълва се номенклатурата с опциите.... само да се знае ида.
        /// </summary>
        public int nNomenklaturaGroup
        {
            // Write-only: the group number is only passed on to fill the items.
            set
            {
                Nomenklatura.FillNomenklatura(value, lbData.Items, string.Empty);
            }
        }

        /// <summary>
        /// Gives callers the inner list itself, so changes made through it skip these properties.
        /// </summary>
        public RadioButtonList List
        {
            get
            {
                return lbData;
            }
        }

    }
}
