/*
 * Checks that a non-empty input parses as a date no earlier than EarliestDate, and writes a
 * field-specific error message when it fails. An empty value passes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	[ToolboxData("<{0}:DateValidator runat=server></{0}:DateValidator>")]
	[DefaultProperty("Text")]
	public class DateValidator : BaseValidator
	{
		private string _fieldName;
		[Browsable(true)]
		public virtual string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

		private DateTime _earliestDate;
		[Browsable(true)]
		public virtual DateTime EarliestDate
		{
			get { return _earliestDate; }
			set { _earliestDate = value; }
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			if (base.ErrorMessage == null || base.ErrorMessage.Length == 0)
			{
				// A placeholder makes the message non-empty until EvaluateIsValid writes the real
				// text.
				base.ErrorMessage = "<dynamic>";
			}
		}

    protected override void Render(HtmlTextWriter writer)
    {
      // Outside a request, only Text is written, between non-breaking spaces.
      if (System.Web.HttpContext.Current == null)
      {
        writer.Write("&nbsp;&nbsp;");
        writer.Write(Text);
        writer.Write("&nbsp;&nbsp;");
      }
      else
      {
        base.Render(writer);
      }	}

		protected override bool EvaluateIsValid()
		{
			string value = base.GetControlValidationValue(base.ControlToValidate);
			if (value != null && value.Length > 0)
			{
				DateTime dateTime;
				try
				{
					dateTime = DateTime.Parse(value);
				}
				catch
				{
					base.ErrorMessage = _fieldName + " must be a valid date.";
					return false;
				}

        // EarliestDate defaults to DateTime.MinValue, so unless it is set, every parsed date
        // passes.
        if (dateTime < _earliestDate)
			  {
				  base.ErrorMessage = _fieldName + "  must be " + _earliestDate.ToShortDateString() + " or later.";
				  return false;
			  }
			}
			return true;
		}
	}
}
