// Stand-in for the third-party eWorld.UI calendar popup control, which cannot be had here.
// It holds only the members that Zendedex.Foundation.WebControls.Calendar and the pages use.
// It renders a plain text box holding the date (and the calendar image, when one is set) and
// reads the posted date back; there is no popup, so the text box always takes typed dates.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace eWorld.UI
{
	public enum DisplayType
	{
		ImageTextbox
	}

	public enum DisplayLocation
	{
		Bottom
	}

	public class CalendarPopup : WebControl, INamingContainer, IPostBackDataHandler
	{
		private Style _todayDayStyle = new Style();
		private Style _holidayStyle = new Style();
		private Style _selectedDateStyle = new Style();
		private Style _offMonthStyle = new Style();
		private Style _weekdayStyle = new Style();
		private Style _weekendStyle = new Style();
		private Style _clearDateStyle = new Style();
		private Style _goToTodayStyle = new Style();
		private Style _monthHeaderStyle = new Style();
		private Style _dayHeaderStyle = new Style();
		private string _text = null;

		public CalendarPopup() : base(HtmlTextWriterTag.Span)
		{
		}

		public bool Nullable
		{
			get { return ViewState["Nullable"] != null && (bool)ViewState["Nullable"]; }
			set { ViewState["Nullable"] = value; }
		}

		public DisplayType ControlDisplay { get; set; }
		public string ImageUrl { get; set; }
		public DisplayLocation CalendarLocation { get; set; }
		public bool ShowGoToToday { get; set; }
		public bool ShowClearDate { get; set; }
		public bool UseExternalResource { get; set; }
		public string ExternalResourcePath { get; set; }
		public bool DisableTextboxEntry { get; set; }
		public bool AllowArbitraryText { get; set; }

		/// <summary>
		/// These styles are kept but never rendered in this stub, which draws no calendar; the
		/// eWorld control applies them to its popup calendar.
		/// </summary>
		public Style TodayDayStyle { get { return _todayDayStyle; } }
		public Style HolidayStyle { get { return _holidayStyle; } }
		public Style SelectedDateStyle { get { return _selectedDateStyle; } }
		public Style OffMonthStyle { get { return _offMonthStyle; } }
		public Style WeekdayStyle { get { return _weekdayStyle; } }
		public Style WeekendStyle { get { return _weekendStyle; } }
		public Style ClearDateStyle { get { return _clearDateStyle; } }
		public Style GoToTodayStyle { get { return _goToTodayStyle; } }
		public Style MonthHeaderStyle { get { return _monthHeaderStyle; } }
		public Style DayHeaderStyle { get { return _dayHeaderStyle; } }

		public DateTime SelectedDate
		{
			get { return ViewState["SelectedDate"] == null ? DateTime.MinValue : (DateTime)ViewState["SelectedDate"]; }
			set { ViewState["SelectedDate"] = value; _text = null; }
		}

		/// <summary>Text shown in the box; the selected date's short form unless it was set.</summary>
		public string Text
		{
			get { return _text != null ? _text : (SelectedDate == DateTime.MinValue && Nullable ? "" : SelectedDate.ToShortDateString()); }
			set { _text = value; }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_textBox");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			if (ControlDisplay == DisplayType.ImageTextbox && ImageUrl != null && ImageUrl.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(ImageUrl));
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null)
				return false;
			posted = posted.Trim();
			DateTime date;
			if (posted.Length == 0 && Nullable)
				date = DateTime.MinValue;
			else if (!DateTime.TryParse(posted, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
				return false;
			bool changed = date != SelectedDate;
			SelectedDate = date;
			return changed;
		}

		/// <summary>
		/// This stub raises nothing here, while the eWorld control raises its DateChanged event
		/// when LoadPostData reported a change.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}
	}
}
