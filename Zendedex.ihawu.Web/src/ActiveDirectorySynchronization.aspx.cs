/*
 * Lets an administrator choose an Active Directory domain, move group names between an available
 * list and a synchronized list, and save which groups are synchronized. A DomainsManager built on
 * the first request is kept in view state, so every postback works on the same record of visited
 * domains and pending moves. List box edits change only the page and that manager, and nothing
 * reaches the database until Save. Save walks each visited domain, writes Group records, then
 * leaves for the configuration page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zendedex.ihawu.Business;
using static Zendedex.ihawu.Business.Schema;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Summary description for ActiveDirectorySynchronization.
	/// </summary>
	public class ActiveDirectorySynchronization : PageBase
	{
		protected Zendedex.Foundation.WebControls.Button CancelButton;
		protected Zendedex.Foundation.WebControls.DropDownList DomainsDropDownList;
		protected Zendedex.Foundation.WebControls.Button CreateDomainButton;
		protected Zendedex.Foundation.WebControls.ListBox SynchronizeListBox;
		protected Zendedex.Foundation.WebControls.ListBox AvailableListBox;
		protected Zendedex.Foundation.WebControls.Button MoveAllToSynchronizeButton;
		protected Zendedex.Foundation.WebControls.Button MoveAllToAvailableButton;
		protected Zendedex.Foundation.WebControls.Button MoveSelectedToSynchronizeButton;
		protected Zendedex.Foundation.WebControls.Button MoveSelectedToAvailableButton;
		protected Zendedex.Foundation.WebControls.Button SaveButton;
		protected Zendedex.Foundation.WebControls.Label AvailableLabel;
		protected Zendedex.Foundation.WebControls.BusinessValidator DomainConnectionValidator;

		/// <summary>
		/// Page_Load reads this back from view state on each postback, so every handler after Load
		/// sees the manager that holds earlier moves; keeping it in view state requires the type to
		/// be serializable.
		/// </summary>
		DomainsManager _domainsManager = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Page.IsPostBack)
			{
				_domainsManager = (DomainsManager)ViewState["DomainsManager"];
			}
			else
			{
				// Redirect with true ends the response, so without the add-on license nothing
				// below runs.
				RedirectIfNoLicense();
				_domainsManager = new DomainsManager();

				ViewState["DomainsManager"] = _domainsManager;
				BindDomainsDropDown();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.CancelButton.Click += new EventHandler(CancelButton_Click);
			this.DomainsDropDownList.SelectedIndexChanged += new EventHandler(DomainsDropDownList_SelectedIndexChanged);
			this.MoveAllToSynchronizeButton.Click += new EventHandler(MoveAllToSynchronizeButton_Click);
			this.MoveAllToAvailableButton.Click += new EventHandler(MoveAllToAvailableButton_Click);
			this.MoveSelectedToSynchronizeButton.Click += new EventHandler(MoveSelectedToSynchronizeButton_Click);
			this.MoveSelectedToAvailableButton.Click += new EventHandler(MoveSelectedToAvailableButton_Click);
			this.SaveButton.Click += new EventHandler(SaveButton_Click);
			this.CreateDomainButton.Click += new EventHandler(CreateDomainButton_Click);

		}
		#endregion

		void RedirectIfNoLicense()
		{
			if (!License.IsValidForActiveDirectoryAddOn())
			{
				Response.Redirect("noaccess.aspx", true);
			}
		}

		void CancelButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("ConfigurationActiveDirectory.aspx", true);
		}

		void BindDomainsDropDown()
		{
			// Binds the active domains of the first configuration instance, showing DomainName and
			// using DomainId as the value that the handlers below parse as an int.
			Domain[] domains = Domain.GetAllActive(Configuration.FirstInstance.Id);
			DomainsDropDownList.DataSource = domains;
			DomainsDropDownList.DataTextField = "DomainName";
			DomainsDropDownList.DataValueField = "DomainId";
			DomainsDropDownList.DataBind();

			// With no domains the drop-down is hidden and only the create button shows; with one
			// or more, the entry selected after DataBind (the first) is loaded at once.
			if (DomainsDropDownList.Items.Count < 1)
			{
				CreateDomainButton.Visible = true;
				DomainsDropDownList.Visible = false;
			}
			else
			{
				int domainId = int.Parse(DomainsDropDownList.SelectedValue);
				// VisitDomain makes this domain the manager's CurrentDomain, which BindListBoxes
				// and every move handler then read.
				_domainsManager.VisitDomain(domainId);
				BindListBoxes();
			}
		}

		void BindListBoxes()
		{
			// A failed connection is reported through the validator, but the lists are still bound
			// from the current domain.
			if (_domainsManager.CurrentDomain != null && !_domainsManager.CurrentDomain.ConnectedToDomain)
			{
				DomainConnectionValidator.Fail("Could not connect to domain.");
			}

			//bind the listboxes for this current domain
			this.SynchronizeListBox.DataSource = _domainsManager.CurrentDomain.SynchronizedGroupNames;
			this.SynchronizeListBox.DataBind();

			this.AvailableListBox.DataSource = _domainsManager.CurrentDomain.AvailableGroupNames;
			this.AvailableListBox.DataBind();
		}

		void DomainsDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//let's reset the listboxes and lists
			this.SynchronizeListBox.Items.Clear();
			this.AvailableListBox.Items.Clear();

			_domainsManager.VisitDomain(int.Parse(DomainsDropDownList.SelectedValue));
			BindListBoxes();
		}

		void MoveAllToSynchronizeButton_Click(object sender, System.EventArgs e)
		{
			// Each name is added to the synchronized list and recorded as a move in the current
			// domain; the available list is cleared after the loop because removing items inside
			// foreach would change the collection being enumerated.
			foreach (ListItem item in this.AvailableListBox.Items)
			{
				this.SynchronizeListBox.Items.Add(item.Text);
				_domainsManager.CurrentDomain.MoveFromAvailableToSynchronized(item.Text);
			}
			this.AvailableListBox.Items.Clear();
		}

		void MoveAllToAvailableButton_Click(object sender, System.EventArgs e)
		{
			foreach (ListItem item in this.SynchronizeListBox.Items)
			{
				this.AvailableListBox.Items.Add(item.Text);
				_domainsManager.CurrentDomain.MoveFromSynchronizedToAvailable(item.Text);
			}
			this.SynchronizeListBox.Items.Clear();
		}

		void MoveSelectedToSynchronizeButton_Click(object sender, System.EventArgs e)
		{
			// With nothing selected the click does nothing; only the single SelectedItem moves.
			if (this.AvailableListBox.SelectedItem != null)
			{
				string groupName = this.AvailableListBox.SelectedItem.Text;
				this.SynchronizeListBox.Items.Add(groupName);
				this.AvailableListBox.Items.Remove(this.AvailableListBox.SelectedItem);

				_domainsManager.CurrentDomain.MoveFromAvailableToSynchronized(groupName);
			}
		}

		void MoveSelectedToAvailableButton_Click(object sender, System.EventArgs e)
		{
			if (this.SynchronizeListBox.SelectedItem != null)
			{
				string groupName = this.SynchronizeListBox.SelectedItem.Text;
				this.AvailableListBox.Items.Add(groupName);
				this.SynchronizeListBox.Items.Remove(this.SynchronizeListBox.SelectedItem);

				_domainsManager.CurrentDomain.MoveFromSynchronizedToAvailable(groupName);
			}
		}

		void SaveButton_Click(object sender, System.EventArgs e)
		{
			// Only domains visited during this page's life are written, and within each only the
			// names recorded as moved.
			foreach (DomainViewState domain in  _domainsManager.VisitedDomains)
			{
				foreach (string groupName in domain.GroupsMovedToAvailable)
				{
					Group group = Group.LoadForDomain(groupName, domain.Domain.DomainId);
					group.Synchronized = false;
					group.Save();
				}
				// A name moved to synchronized that has no Group record for its domain gets a new
				// enabled, non-personal group in the current organization.
				foreach (string groupName in domain.GroupsMovedToSynchronized)
				{
					Group group = Group.LoadForDomain(groupName, domain.Domain.DomainId);
					if (group != null)
					{
						group.Synchronized = true;
						group.Save();
					}
					else
					{
						Group newGroup = new Group();
						newGroup.Name = groupName;
						newGroup.OrganizationId = Configuration.Instance.OrganizationId;
						newGroup.DomainId = domain.Domain.DomainId;
						newGroup.Enabled = true;
						newGroup.Personal = false;
						newGroup.Synchronized = true;
						newGroup.Save();
					}
				}
			}
			Response.Redirect("ConfigurationActiveDirectory.aspx", true);
		}

		void CreateDomainButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ActiveDirectoryDomain.aspx", true);
		}
	}
}
