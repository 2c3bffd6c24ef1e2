/*
 * Lets the signed-in user change their password. A click first checks that the new and confirm
 * boxes match. It then applies the default password filters, runs every page validator and the
 * filter validator, and checks the current password against the stored one. Only then does it save
 * the new password, record a CHANGEPASSWORD audit entry and redirect home. Any failure returns
 * with the message from the relevant validator. Back goes to the profile page.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zendedex.ihawu.Business;
using static Zendedex.ihawu.Business.Data;
using Zendedex.ihawu.Web.Secretusercontrols;

namespace Zendedex.ihawu.Web.usercontrols
{
    /// <summary>
    /// Summary description for ChangePassword.
    /// </summary>
    public class ChangePassword : UserControlBase
    {
        protected Zendedex.Foundation.WebControls.TextBox NewPasswordTextBox;
        protected Zendedex.Foundation.WebControls.TextBox CurrentPasswordTextBox;
        protected Zendedex.Foundation.WebControls.TextBox ConfirmTextBox;

        protected System.Web.UI.WebControls.Literal ControlToFocus;

        protected Zendedex.Foundation.WebControls.Button ChangePasswordButton;
        protected Zendedex.Foundation.WebControls.Button BackButton;

        protected Zendedex.Foundation.WebControls.FieldLabel CurrentPasswordLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel NewPasswordFieldLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel ConfirmFieldLabel;
        protected Zendedex.Foundation.WebControls.RequiredFieldValidator RequireNewPasswordValidator;
        protected Zendedex.Foundation.WebControls.RequiredFieldValidator RequireCurrentPasswordValidator;
        protected Zendedex.Foundation.WebControls.RequiredFieldValidator RequireConfirmNewPasswordValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator NewPasswordsMustMatch;
        protected Zendedex.Foundation.WebControls.BusinessValidator CurrentPasswordIsInvalid;
        protected Zendedex.ihawu.Web.secretusercontrols.PasswordValidator NewPasswordValidator;


        private void Page_Load(object sender, System.EventArgs e)
        {
            // Puts the current-password box's client id into the ControlToFocus literal on every
            // load, postbacks included.
            ControlToFocus.Text = CurrentPasswordTextBox.ClientID;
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
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.ChangePasswordButton.Click += new System.EventHandler(this.ChangePasswordButton_Click);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void EnablePasswordValidators()
        {
            // Attaches the default password filters and resource messages to NewPasswordValidator.
            // This must run before that validator is checked.
            PasswordFilterProvider.SetDefaultFilters(NewPasswordValidator, GetResourceProvider());
        }



        private void ChangePasswordButton_Click(object sender, System.EventArgs e)
        {

            CheckPasswordHashProvider checkPassword = new CheckPasswordHashProvider();

            // The exact, case-sensitive match test runs before any validator. On a mismatch, that
            // message is the only one reported.
            if (NewPasswordTextBox.Text != ConfirmTextBox.Text)
            {
                NewPasswordsMustMatch.Fail(GetResourceProvider().GetMessage("PasswordConfirmNotMatching"));
                return;
            }

            EnablePasswordValidators();

            bool valid = true;
            // Every validator runs with no early exit, so all failing validators show their
            // messages. The &= keeps valid false once any one fails.
            foreach (IValidator validator in Page.Validators)
            {
                validator.Validate();
                valid &= validator.IsValid;
            }
            if (!valid)
            {
                return;
            }

            // The filter rules run as a separate step, only after the standard validators have all
            // passed.
            NewPasswordValidator.ValidatePassword();
            if (NewPasswordValidator.IsValid == false)
            {
                return;
            }

            User user = Global.GetCurrentUser();

            // The audit is written only after the new password has been saved. Redirect with true
            // ends the response, so nothing runs after a successful change.
            if (checkPassword.CheckPassword(user, CurrentPasswordTextBox.Text))
            {
                user.Password = NewPasswordTextBox.Text;
                user.Save();
                CreateChangePasswordAudit(user);
                Response.Redirect("Home.aspx", true);
            }
            else
            {
                CurrentPasswordIsInvalid.Fail(GetResourceProvider().GetMessage("CurrentPasswordIncorrect"));
            }
 
        }

        private void CreateChangePasswordAudit(IUser user)
        {
            // The same user is recorded as both actor and affected user. The client address comes
            // from REMOTE_ADDR and the time from the local server clock.
            AuditUser auditUser = new AuditUser();
            auditUser.UserId = user.Id;
            auditUser.UserIdAffected = user.Id;
            auditUser.IpAddress = Request.ServerVariables["REMOTE_ADDR"];
            auditUser.DateRecorded = DateTime.Now;
            auditUser.Action = "CHANGEPASSWORD";
            auditUser.Save();
        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("MyProfile.aspx", true);
        }
    }
}
