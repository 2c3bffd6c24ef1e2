/*
 * Lists the recorded value changes either for one field of a secret, given by SecretItemId in the
 * query string, or for a whole secret, given by SecretId. On the first request Page_Load checks
 * that one of the two ids is present and that the resolved secret may be loaded, and redirects to
 * noaccess.aspx otherwise. For a field it also reads the field's display name and stores its
 * HistoryLength in ViewState. BindDataGrid then fetches the history, trimming field history to
 * that length, and the grid's BindData event calls it again on later requests. SecretId ties both
 * paths to a single secret, which also decides where the Back button returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    /// <summary>
    /// Summary description for SecretItemValueHistory.
    /// </summary>
    public class SecretItemValueHistory : PageBase
    {

        protected Zendedex.Foundation.WebControls.DataGrid SecretItemHistoryDataGrid;
        protected Zendedex.Foundation.WebControls.Button BackButton;

        protected Zendedex.Foundation.WebControls.Label SecretNameLabel;
        protected Zendedex.Foundation.WebControls.Label SecretFieldNameFieldLabel;
        protected Zendedex.Foundation.WebControls.Label SecretFieldNameLabel;

        protected Zendedex.ihawu.Web.customcontrols.NewDialog SecretItemValueHistoryDialog;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if( !IsPostBack )
			{
                // Either id is enough; with neither, the user is sent away before anything is
                // loaded.
                if (QuerySecretItemId != Nulls.Numeric || QuerySecretId != Nulls.Numeric)
				{
                    // The access check uses the derived SecretId, not the query SecretId, so for a
                    // field it is the field's own secret that must be loadable.
                    if (Secret.MayLoad(SecretId))
                    {
                        SecretNameLabel.Text = Secret.Load(SecretId).SecretName;

                        if (QuerySecretItemId != Nulls.Numeric)
                        {
                            // SecretItemRow queries the provider again on each access; here it
                            // supplies the field id used to look up the field definition.
                            DataRow row = Data.Provider.SecretFieldGet((int) SecretItemRow["SecretFieldId"]);
                            SecretFieldNameLabel.Text = (string) row["SecretFieldDisplayName"];
                            // Stored in ViewState because later requests skip this branch but
                            // BindDataGrid still needs the limit; BindDataGrid's cast assumes this
                            // value was set.
                            ViewState["HistoryLength"] = (int) row["HistoryLength"];
                        }
                        else
                        {
                            // Whole-secret history has no single field, so both the field caption
                            // and the field name label are hidden.
                            SecretFieldNameFieldLabel.Visible = false;
                            SecretFieldNameLabel.Visible = false;
                        }

                        BindDataGrid();
                    }
                    else
                    {
                        this.Response.Redirect("noaccess.aspx", true);
                    }
				}
				else
				{
					this.Response.Redirect("noaccess.aspx", true);
				}
			}

        }

        // HttpRequest properties
        protected int QuerySecretItemId
        {
            get
            {
                // Returns Nulls.Numeric when the key is absent; a value that is not an integer
                // makes int.Parse throw.
                if (this.Request.QueryString["SecretItemId"] != null)
                    return int.Parse(this.Request.QueryString["SecretItemId"]);
                else
                    return Nulls.Numeric;
            }
        }

        protected int QuerySecretId
        {
            get
            {
                // Follows the same parsing rule as QuerySecretItemId.
                if (this.Request.QueryString["SecretId"] != null)
                    return int.Parse(this.Request.QueryString["SecretId"]);
                else
                    return Nulls.Numeric;
            }
        }

        protected DataRow SecretItemRow
        {
            get
            {
                if (QuerySecretItemId != Nulls.Numeric)
                    return Data.Provider.SecretItemGet(QuerySecretItemId);
                return null;
            }
        }

        protected int SecretId
        {
            get
            {
                // A field's history belongs to the field's own secret, whatever secret id is given.
                if (QuerySecretItemId != Nulls.Numeric)
                {
                    DataRow dataRow = SecretItemRow;
                    // A row that cannot be found, or one whose SecretId is null or DBNull, gives
                    // Nulls.Numeric instead of throwing.
                    if (dataRow == null)
                        return Nulls.Numeric;
                    object secretId = dataRow["SecretId"];
                    if (secretId == null || secretId == DBNull.Value)
                        return Nulls.Numeric;
                    return Convert.ToInt32(secretId);
                }
                else
                {
                    return QuerySecretId;
                }
            }
        }
        
        #region Web Form Designer generated code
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
            this.SecretItemHistoryDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SecretItemHistoryDataGrid_ItemDataBound);
            this.SecretItemHistoryDataGrid.BindData += new System.EventHandler(this.SecretItemHistoryDataGrid_BindData);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);

        }
        #endregion

        private void BindDataGrid()
        {
            SecretItemHistory[] histories = null;

            if (QuerySecretItemId != Nulls.Numeric)
            {
                SecretItemHistory[] _history = SecretItemHistory.GetAllBySecretItemId(QuerySecretItemId);
                // At most HistoryLength entries are shown: with HistoryLength 5 and 8 returned
                // entries, the first 5 of the array are kept, and with 3 entries all 3 are kept.
                int historyLength = Math.Min((int) ViewState["HistoryLength"], _history.Length);
                histories = new SecretItemHistory[historyLength];

                Array.Copy(_history, 0, histories, 0, historyLength);
            }
            else if (QuerySecretId != Nulls.Numeric && SecretId != Nulls.Numeric)
            {
                histories = SecretItemHistory.GetAllBySecretId(SecretId);
            }

            // When neither branch is taken, the grid is left unbound.
            if (histories != null)
            {
                SecretItemHistoryDataGrid.DataSource = histories;
                SecretItemHistoryDataGrid.DataBind();
            }
        }

        private void SecretItemHistoryDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            
            if (e.Item.DataItem != null)
            {
                SecretItemHistory sih = (SecretItemHistory) e.Item.DataItem;

                Zendedex.Foundation.WebControls.Label dateLabel = (Zendedex.Foundation.WebControls.Label) e.Item.FindControl("DateLabel");
                Zendedex.Foundation.WebControls.Label newValueLabel = (Zendedex.Foundation.WebControls.Label) e.Item.FindControl("NewValueLabel");

                // The date is formatted by DateTime.ToString with the server's current culture,
                // and the new value is shown as stored.
                dateLabel.Text = sih.Date.ToString();
                newValueLabel.Text = sih.NewValue; 
            }
        }

        private void SecretItemHistoryDataGrid_BindData(object sender, EventArgs e)
        {
            BindDataGrid();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // This uses the derived SecretId, so Back from a field's history returns to that
            // field's own secret.
            Response.Redirect(string.Format("~/SecretView.aspx?secretid={0}", SecretId), true);
        }

    }
}
