/*
 * Covers secret templates through the SecretTypes and SecretTypeEdit pages and the business
 * classes. The tests add, edit, move and delete fields, set expiration and password generation,
 * export and import XML, and keep sort orders in order. NewTemplate makes templates directly and
 * is also used by other test classes. Results are checked by reading the fields back from the site
 * database. Grid rows are found by the ctl prefix next to a field's label, so page actions target
 * a field by its display name rather than its position. The XML tests compare Designer.ToXml
 * output of exported templates, so any field difference shows up as a string difference.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Importer.Media;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.SecretTypeDesigner;
using SecretType = Zendedex.ihawu.Business.SecretType;
using Designer = Zendedex.ihawu.Business.SecretTypeDesigner.SecretType;

namespace Zendedex.Tests
{
	/// <summary>Secret templates: the SecretType* pages and the template rules of the business layer.</summary>
	[Collection("2 Site")]
	public class SecretTypeTests
	{
		internal static Browser Administrator()
		{
			// Enabling only the administrator before logging in gives a known set of active users
			// for the pages.
			TestUsers.EnableOnly(TestSettings.AdministratorName);
			return Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword);
		}

		/// <summary>A saved template with a field per name; names starting with "*" are password fields.</summary>
		internal static SecretType NewTemplate(string name, params string[] fields)
		{
			TestSettings.UseSiteDatabase();
			SecretType type = new SecretType();
			type.Name = name;
			type.Active = true;
			type.OrganizationId = Organization.FirstOrganizationId;
			// The template is saved before its fields, so TypeID exists for the field rows.
			type.Save();
			for (int i = 0; i < fields.Length; i++)
				AddField(type, fields[i], i + 1);
			return type;
		}

		private static void AddField(SecretType type, string name, int sortOrder)
		{
			DataRow row = Schema.SecretItemRowGet();
			row["SecretTypeId"] = type.TypeID;
			// Name and display name are the same; TrimStart removes every leading star, so
			// "*Password" becomes Password.
			row["SecretFieldName"] = row["SecretFieldDisplayName"] = name.TrimStart('*');
			row["SortOrder"] = sortOrder;
			// The star alone decides whether the field is a password field.
			row["IsPassword"] = name.StartsWith("*");
			type.InsertRequiredFields(row);
		}

		private static string[] FieldNames(int typeId)
		{
			// Display names come back in the order GetAllSecretFields returns them, which the
			// tests expect to be sort order.
			return new SecretType().GetAllSecretFields(typeId).Rows.Cast<DataRow>().Select(r => (string)r["SecretFieldDisplayName"]).ToArray();
		}

		/// <summary>The name prefix of the grid row that shows the field.</summary>
		private static string Row(Browser browser, string field)
		{
			// Finds the label showing exactly this field and turns its id into a posted-name
			// prefix: SecretBinderDataGrid_ctl03_SecretFieldHolderLabel gives
			// SecretBinderDataGrid$ctl03$. The field text is part of the pattern, and a field not
			// shown yields SecretBinderDataGrid$$.
			return "SecretBinderDataGrid$" + Regex.Match(browser.Html, "SecretBinderDataGrid_(ctl\\d+)_SecretFieldHolderLabel[^\"]*\">" + field + "<").Groups[1].Value + "$";
		}

		[Fact]
		public void FieldsAreAddedEditedMovedAndDeletedOnTheTemplate()
		{
			Browser browser = Administrator().Get("SecretTypes.aspx").Post("CreateSecretTypeButton");
			browser.Post("CreateButton", "SecretTypeTextBox", "Router");
			// The new template's id comes from the query string of the page the create leads to.
			int typeId = int.Parse(Regex.Match(browser.Url.Query, "secrettypeid=(\\d+)").Groups[1].Value);
			browser.Post("InsertButton", "SecretFieldDisplayFooterTextBox", " ");
			Assert.Contains("Secret Field Display Name Could not be Empty!", browser.Text);
			// Four repeated sentences make a 159-character description after trimming, which must
			// be stored whole.
			string description = string.Concat(Enumerable.Repeat("The address of the router's admin page. ", 4)).Trim();
			// Passing null for InfiniteHistoryCheckBox leaves it unchecked so the history length 5
			// applies to Notes; Address keeps the default and is stored with int.MaxValue.
			browser.Post("InsertButton", "SecretFieldDisplayFooterTextBox", "Password", "PasswordFooterCheckBox", "on")
				.Post("InsertButton", "SecretFieldDisplayFooterTextBox", "Address", "IsUrlFooterCheckBox", "on", "FooterFieldDescriptionTextBox", description)
				.Post("InsertButton", "SecretFieldDisplayFooterTextBox", "Notes", "IsNotesFooterCheckBox", "on", "InfiniteHistoryCheckBox", null, "HistoryLengthTextBox", "5");
			Assert.Equal(new[] { "Password", "Address", "Notes" }, FieldNames(typeId));

			string address = Row(browser, "Address");
			// The first postback on the row's ctl00 control opens it for editing; the second saves
			// the new name.
			browser.PostBackEvent(address + "ctl00", "").PostBackEvent(address + "ctl00", "", "SecretFieldTextBox", "Admin URL");
			// Moving Notes up puts it above Address, and deleting Password then leaves Notes
			// followed by Admin URL.
			browser.PostBackEvent(Row(browser, "Notes") + "MoveUpButton", "");
			browser.Post(Row(browser, "Password") + "DeleteButton1");
			Assert.Equal(new[] { "Notes", "Admin URL" }, FieldNames(typeId));
			DataTable fields = new SecretType().GetAllSecretFields(typeId);
			Assert.Equal(new object[] { true, false, 5 }, new[] { fields.Rows[0]["IsNotes"], fields.Rows[0]["IsUrl"], fields.Rows[0]["HistoryLength"] });
			Assert.Equal(new object[] { true, int.MaxValue, description }, new[] { fields.Rows[1]["IsUrl"], fields.Rows[1]["HistoryLength"], fields.Rows[1]["SecretFieldDescription"] });
			Assert.Contains("Admin URL", browser.Text);
		}

		[Fact]
		public void ExpirationAndPasswordGenerationShowAfterSave()
		{
			SecretType type = NewTemplate("Expiring", "Host", "*Password");
			Browser browser = Administrator().Get("SecretTypeEdit.aspx?secrettypeid=" + type.TypeID).PostBackEvent("ChangeSecretTypeLinkButton", "");
			// Checking expiration posts back so the field drop-down and days box appear.
			browser.PostBackEvent("ExpirationEnabledCheckBox", "", "ExpirationEnabledCheckBox", "on");
			string passwordFieldId = Regex.Match(browser.Html, "value=\"(\\d+)\">Password<").Groups[1].Value;
			// A non-numeric day count is posted first to see its validation message.
			browser.Post("SaveButton", "ExpirationFieldDropDown", passwordFieldId, "ExpirationDaysTextBox", "thirty");
			Assert.Contains("Please enter a valid number for Expiration Days greater than 0.", browser.Text);
			browser.Post("SaveButton", "ExpirationFieldDropDown", passwordFieldId, "ExpirationDaysTextBox", "30");
			Assert.Contains("Expiration field Password Expiration days 30", browser.Text);

			browser.Post("EditPasswordsButton");
			// The password grid row's postback target is read from its __doPostBack call, where
			// the quote is HTML-encoded.
			string edit = Regex.Match(browser.Html, "__doPostBack\\(&#39;(PasswordFieldsGrid[^&]*)").Groups[1].Value;
			// Opens the row, then saves a length of 0, which is rejected.
			browser.PostBackEvent(edit, "").PostBackEvent(edit, "", "GeneratePasswordLengthTextBox", "0");
			Assert.Contains("Enter a number between 1 and", browser.Text);
			browser.PostBackEvent(edit, "", "GeneratePasswordLengthTextBox", "20", "GeneratePasswordCharacterSetTextBox", "abc123");
			Assert.Contains("Password 20 abc123", browser.Text);
			// The 30 days reach the stored template as well as the page.
			Assert.Equal(30, SecretType.Get(type.TypeID).ExpirationDays);
		}

		[Fact]
		public void ExportedXmlImportsAsANewTemplateWithTheSameFields()
		{
			SecretType type = NewTemplate("Exported", "Admin's Server", "*Root Password");
			Browser browser = Administrator().Get("SecretTypes.aspx").Post("ExportButton", "SecretDropDownList", type.TypeID.ToString());
			// The exported XML is read from the text box's posted value.
			string xml = browser.Fields()[browser.FieldName("ExportTextBox")];
			Assert.Contains("<Name>Root Password</Name>", xml);
			// The copy link holds the XML in a script string, its apostrophe escaped.
			Assert.Matches("Admin\\\\(&#39;|')s Server", browser.Html);

			// An unclosed root element is rejected with the XML parser's message.
			browser.Post("BackButton").Post("ImportButton", "ImportSecretTypeTextBox", "<SecretType>");
			Assert.Contains("There is an error in XML document", browser.Text);
			browser.Post("ImportButton", "ImportSecretTypeTextBox", xml.Replace("<Name>Exported</Name>", "<Name>Imported</Name>"));
			int importedId = int.Parse(Regex.Match(browser.Url.Query, "secrettypeid=(\\d+)").Groups[1].Value);
			Assert.Equal("Imported", SecretType.Get(importedId).Name);
			Assert.Equal(FieldNames(type.TypeID), FieldNames(importedId));
			// Beyond field names, the full export of both templates must match once the name is
			// swapped.
			Assert.Equal(Designer.ToXml(SecretTypeConverter.ExportSecretType(type)).Replace("Exported", "Imported"),
				Designer.ToXml(SecretTypeConverter.ExportSecretType(SecretType.Get(importedId))));
		}

		[Fact]
		public void TheImportersTemplateXmlRoundTripsThroughTheVault()
		{
			TestSettings.UseSiteDatabase();
			// The resource template is parsed and written back first, so the comparison uses the
			// serializer's own form.
			string xml = Designer.ToXml(Designer.LoadFromXml(ResourceData.ResourceManager.GetString("passwordsafetemplate")));
			SecretType imported = SecretTypeConverter.ImportNewSecretType(Designer.LoadFromXml(xml));
			imported.Save();
			SecretType stored = SecretType.Get(imported.TypeID);
			// The imported template lands in the first organization and is listed among active
			// templates.
			Assert.Equal(Organization.FirstOrganizationId, stored.OrganizationId);
			Assert.Equal(xml, Designer.ToXml(SecretTypeConverter.ExportSecretType(stored)));
			Assert.Contains(stored.Name, SecretType.GetAllActive().Select(t => t.Name));
		}

		[Fact]
		public void SortOrdersAreRenumberedAndFieldsBelongToTheirTemplate()
		{
			SecretType type = NewTemplate("Sorted", "A", "B", "C");
			DataTable fields = type.GetAllSecretFields(type.TypeID);
			// Deleting B leaves sort orders 1 and 3; D is added with 3 too, so the orders read 1,
			// 3, 3 until EnsureSecretFieldSortOrders renumbers them 1, 2, 3.
			type.DeleteSecretField((int)fields.Rows[1]["SecretFieldId"]);
			AddField(type, "D", 3);
			type.EnsureSecretFieldSortOrders();
			fields = type.GetAllSecretFields(type.TypeID);
			Assert.Equal(new[] { "A", "C", "D" }, FieldNames(type.TypeID));
			Assert.Equal(new object[] { 1, 2, 3 }, fields.Rows.Cast<DataRow>().Select(r => r["SortOrder"]));
			Assert.True(type.IsFieldIdValid((int)fields.Rows[0]["SecretFieldId"]));
			// A field id is valid only for its own template, not for template 1.
			Assert.False(SecretType.Get(1).IsFieldIdValid((int)fields.Rows[0]["SecretFieldId"]));
		}
	}
}
