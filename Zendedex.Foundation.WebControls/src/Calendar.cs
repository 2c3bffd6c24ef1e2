/*
 * Wraps a popup date picker with fixed defaults and adds a read-only mode. The constructor sets
 * the display, script path and CSS classes. The read-only flag is kept in view state, so it
 * survives postbacks. When the control is read-only, Render writes a span holding the short date
 * instead of the picker, and a date on DateTime.MinValue's day counts as no date.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	public class Calendar : eWorld.UI.CalendarPopup
	{
		/// <summary>
		/// Shared by every instance in the process and read only in the constructor, so it must be
		/// set before controls are created to affect them.
		/// </summary>
		private static string _defaultImageUrl = "";
		public static string DefaultImageUrl
		{
			get { return _defaultImageUrl; }
			set { _defaultImageUrl = value; }
		}

		private bool _readOnly = false;

		[Browsable(true)]
		public virtual bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}

		public Calendar()
		{
			Nullable = true;

			// Basic configuration
			ControlDisplay = eWorld.UI.DisplayType.ImageTextbox;
			ImageUrl = DefaultImageUrl;
			CalendarLocation = eWorld.UI.DisplayLocation.Bottom;
			ShowGoToToday = true;
			ShowClearDate = true;
			UseExternalResource = true;
			ExternalResourcePath = "~/scripts/eWorld_UI_CalendarPopup.js";
			DisableTextboxEntry = true;
			AllowArbitraryText = false;

			// Styles

			TodayDayStyle.CssClass = "CalendarTodayDay";
			HolidayStyle.CssClass = "CalendarHoliday";
			SelectedDateStyle.CssClass = "CalendarSelectedDate";
			OffMonthStyle.CssClass = "CalendarOffMonth";
			WeekdayStyle.CssClass = "CalendarWeekday";
			WeekendStyle.CssClass = "CalendarWeekend";
			ClearDateStyle.CssClass = "CalendarClearDate";
			GoToTodayStyle.CssClass = "CalendarGoToToday";
			MonthHeaderStyle.CssClass = "CalendarMonthHeader";
			DayHeaderStyle.CssClass = "CalendarDayHeader";
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			// A missing key reads as false instead of failing the cast.
			_readOnly = (ViewState["ro"] != null) && ((bool)ViewState["ro"]);
		}

		protected override object SaveViewState()
		{
			// Written before the base call so the flag is part of the state the base returns.
			ViewState["ro"] = _readOnly;
			return base.SaveViewState();
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			if (_readOnly)
			{
				if (CssClass != null && CssClass.Trim() != "")
					writer.AddAttribute("class", CssClass);
				// Any '_outer' is removed, e.g. 'Form_Date_outer' gives the span the id
				// 'Form_Date'.
				writer.AddAttribute("id", ClientID.Replace("_outer", ""));
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
				if (!IsNull)
					writer.Write(SelectedDate.ToShortDateString());
				writer.RenderEndTag();
				return;
			}
			// A null date shows as an empty textbox rather than the minimum date's text.
			if (IsNull)
				Text = "";
			base.Render(writer);
		}

		/// <summary>
		/// True when the selected day is that of DateTime.MinValue, in any culture.
		/// </summary>
		public virtual bool IsNull
		{
			get { return SelectedDate.Date == DateTime.MinValue; }
		}

		/// <summary>
		/// Needed in a sql grid which uses templates rather than views so 
		/// the display portion is not replaced with an actual calendar control
		/// </summary>
		private void ReplaceSelfWithControl(System.Web.UI.Control control)
		{
			Parent.Controls.AddAt(Parent.Controls.IndexOf(this), control);
			Parent.Controls.Remove(this);
		}


	}
}
