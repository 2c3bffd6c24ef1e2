/*
 * Installer step that collects SQL Server connection details, tests them and saves them as the
 * database configuration. On the first request it prefills the fields from a saved configuration
 * when Upgrader reports an existing installation. On every request it makes the Next button the
 * default for the text boxes. TestSuccess checks create-table permission with either SQL Server or
 * Windows authentication; only when that passes are the values kept, written to the configuration
 * and the data layer refreshed. At pre-render, the SQL credentials panel is shown or hidden to
 * match the authentication radio button.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Upgrader=Zendedex.ihawu.Business.Upgrader;

namespace Zendedex.ihawu.Web.installerusercontrols
{
	public class PrerequisiteDatastore : InstallStepUserControl 
	{
		protected System.Web.UI.WebControls.Panel GetSqlPermissionsPanel;
		protected System.Web.UI.WebControls.Panel SqlServerPanel;

		protected System.Web.UI.WebControls.Literal NameContainerPrefix;

        protected System.Web.UI.WebControls.Literal SqlAccessLiteral;
        protected System.Web.UI.WebControls.Literal SqlAccessLiteral2;
		protected System.Web.UI.WebControls.Literal SqlAccessUserLiteral;

		protected System.Web.UI.WebControls.Literal SqlServerCreateDatabaseInstructionLabel;

        protected System.Web.UI.WebControls.RadioButton WindowsAuthenticationRadioButton;
        protected System.Web.UI.WebControls.RadioButton SqlServerAuthenticationRadioButton;
		
		protected System.Web.UI.WebControls.Panel SqlServerAuthenticationPanel;

		protected Zendedex.Foundation.WebControls.TextBox SqlServerLocationTextBox;
		protected Zendedex.Foundation.WebControls.TextBox SqlDatabaseTextBox;
        protected Zendedex.Foundation.WebControls.TextBox SqlUserNameTextBox;
        protected customcontrols.PasswordTextBox SqlPasswordTextBox;

		

		/// <summary>
		/// Backed by view state. An unset key comes back as an empty string because
		/// Convert.ToString turns null into String.Empty.
		/// </summary>
		public string SqlLocation
		{
			get
			{
				return Convert.ToString(ViewState["SqlLocation"]);
			}
			
			set
			{
				ViewState["SqlLocation"] = value;
			}
		}

		public string SqlDatabase
		{
			get
			{
				return Convert.ToString(ViewState["SqlDatabase"]);
			}
			
			set
			{
				ViewState["SqlDatabase"] = value;
			}
		}

		public string SqlUsername
		{
			get
			{
				return Convert.ToString(ViewState["SqlUsername"]);
			}
			
			set
			{
				ViewState["SqlUsername"] = value;
			}
		}

		/// <summary>
		/// Gives the same empty-string default as the view-state properties when nothing has been
		/// stored in the session.
		/// </summary>
		public string SqlPassword
		{
			get
			{
				// Kept on the server: view state travels to the browser.
				return Convert.ToString(Session["SqlPassword"]);
			}
			
			set
			{
				Session["SqlPassword"] = value;
			}
		}
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			SetDefaultButtonSettings();
            if (!IsPostBack)
            {
                UseDefaultsFromDatabaseConfigurationIfPossible();
                // The create-database instruction is hidden while InstallProgress reports an
                // update.
                SqlServerCreateDatabaseInstructionLabel.Visible = ! InstallProgress.Updating;
            }
		}

        private void SetDefaultButtonSettings()
        {
            // Looks up the Next button on the hosting page, so this control relies on that page
            // having a control with that ID.
            System.Web.UI.Control nextButton = Global.GetControlByID(this.Page, "NextButton");
            Global.SetDefaultButton(nextButton, this.SqlServerLocationTextBox);
            Global.SetDefaultButton(nextButton, this.SqlDatabaseTextBox);
            Global.SetDefaultButton(nextButton, this.SqlUserNameTextBox);
            Global.SetDefaultButton(nextButton, this.SqlPasswordTextBox);
           
        }

		public override void PreTestSuccess()
		{
			
		}

		public override void TestSuccess()
		{
			// Persisting runs only after the access test passed, so it reads the values
			// CheckForSqlServer just stored rather than the raw text boxes.
			if (CheckDatabaseAccess())
			{
				PersistConnectionDetails();
				// Datafactory.Create() works off the connectionstring in web.config so we have to refresh it
				Data.RefreshConnectionDetails();
				Success = true;
			}
			else
			{
				Success = false;
			}



			
		}

		/// <summary>
		/// Writes the stored SQL values and a matching connection string into DatabaseConfiguration
		/// and saves it, under impersonation when the install requires it. The finally block logs
		/// out even if saving throws.
		/// </summary>
		private void PersistConnectionDetails()
		{
			try
			{
				if(InstallProgress.ImpersonationRequired)
					Upgrader.LogonAsUser(InstallProgress.ImpersonationUserName, InstallProgress.ImpersonationPassword);

				DatabaseConfiguration.DatabaseType = DatabaseConfiguration.SqlServer;
				DatabaseConfiguration.SqlServerDatabase = SqlDatabase;
				DatabaseConfiguration.SqlServerLocation = SqlLocation;
				DatabaseConfiguration.SqlServerUsername = SqlUsername;
				DatabaseConfiguration.SqlServerPassword = SqlPassword;
				DatabaseConfiguration.SqlServerAuthentication = SqlServerAuthenticationRadioButton.Checked;

				string connectionString = null;
				// With SQL Server authentication, the connection string includes the user name and
				// password. With Windows authentication, it uses only the server and database.
				if(SqlServerAuthenticationRadioButton.Checked)
					connectionString = Upgrader.GetSqlServerConnectionString(SqlLocation, SqlDatabase, SqlUsername, SqlPassword);
				else
					connectionString = Upgrader.GetSqlServerConnectionString(SqlLocation, SqlDatabase);
				DatabaseConfiguration.ConnectionString = connectionString;
			
				DatabaseConfiguration.Save();

			}
			finally
			{
				if(InstallProgress.ImpersonationRequired)
					Upgrader.Logout();
			}
		}

		private void UseDefaultsFromDatabaseConfigurationIfPossible()
		{
			// Prefills only when a saved configuration loads and the product counts as installed;
			// otherwise the fields keep their markup defaults.
			if(DatabaseConfiguration.Load())
			{
                if (Upgrader.IsInstalled())
                {
                    if (DatabaseConfiguration.SqlServerAuthentication)
                    {
                        SqlServerAuthenticationRadioButton.Checked = true;
                        this.SqlServerAuthenticationPanel.Visible = true;
                    }
                    else
                    {
                        WindowsAuthenticationRadioButton.Checked = true;
                        this.SqlServerAuthenticationPanel.Visible = false;
                    }
                    this.SqlDatabaseTextBox.Text = DatabaseConfiguration.SqlServerDatabase;
                    this.SqlUserNameTextBox.Text = DatabaseConfiguration.SqlServerUsername;
                    this.SqlPasswordTextBox.Text = DatabaseConfiguration.SqlServerPassword;
                    this.SqlServerLocationTextBox.Text = DatabaseConfiguration.SqlServerLocation;
                }
			}
		}

        #region Override
		protected override void OnInit(EventArgs e)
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
			this.PreRender +=	new EventHandler(Prerequisites_PreRender);
		}
        #endregion

		private void Prerequisites_PreRender(object sender, EventArgs e)
		{
			// Runs on every request after postback events, so the panel follows the radio button
			// even when Page_Load set it otherwise.
			this.SqlServerAuthenticationPanel.Visible = SqlServerAuthenticationRadioButton.Checked;
		}

		private bool CheckDatabaseAccess()
		{
			bool databaseIsAccessable = CheckForSqlServer();
            
			if(databaseIsAccessable)
				SqlAccessLiteral.Text = "<font color=\"#009900\"><b>Successful.</b></font>";
			else
				SqlAccessLiteral.Text = "<font color=\"#990000\"><b>Access Denied.</b></font>";
			return databaseIsAccessable;
		}



		private bool CheckForSqlServer()
		{
			string sqlServerLocation = this.SqlServerLocationTextBox.Text;
			string sqlServerDatabase = this.SqlDatabaseTextBox.Text;
			string sqlServerUserName = this.SqlUserNameTextBox.Text;
			string sqlServerPassword = this.SqlPasswordTextBox.Text;

			if(SqlServerAuthenticationRadioButton.Checked)
			{
                
				// The entered values are copied into view state and session only when the check
				// succeeds. A failed check leaves the previously stored values as they were.
				if (Upgrader.HasSqlServerCreateTablePermissions(sqlServerLocation, sqlServerDatabase, sqlServerUserName, sqlServerPassword))
				{
					SqlLocation = sqlServerLocation;
					SqlDatabase = sqlServerDatabase;
					SqlUsername = sqlServerUserName;
					SqlPassword = sqlServerPassword;
					return true;
				}
				else
					return false;
			}
			else//Windows Authentication
			{
				// Windows authentication stores only the server and database, so the stored user
				// name and password keep whatever they held before.
				if(Upgrader.HasSqlServerCreateTablePermissions(sqlServerLocation, sqlServerDatabase))
				{
					SqlLocation = sqlServerLocation;
					SqlDatabase = sqlServerDatabase;
					return true;
				}
				return false;
			}
		}

	    public override string Title
	    {
	        get { return "3. Database Access"; }
	    }
	}
}
