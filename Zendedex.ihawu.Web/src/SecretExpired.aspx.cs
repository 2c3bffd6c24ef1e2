/*
 * Lists the current user's expired secrets in a grid, one row per secret, each linking to its view
 * page. Page_Load fetches the rows on every request, wraps each one in an ExpiredSecretItem, sorts
 * the array and makes it the grid's DataSource. It binds only on the first request; on postbacks
 * the grid's BindData event rebinds from that same source. ItemDataBound then fills each row's
 * link, type and expiry date.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Data;
    using Zendedex.Foundation.WebControls;
    using System.Web;
    using Zendedex.ihawu.Business;
    using System.Web.UI.WebControls;

    public class SecretExpired : PageBase
    {
        protected ContentRegion custom_javascript;
        protected MasterPage masterPage;
        protected Zendedex.Foundation.WebControls.DataGrid ExpiredSecretDataGrid;

        protected Zendedex.Foundation.WebControls.Button BackButton;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs before the IsPostBack check, so the DataSource is already set when
            // BindData fires on a postback.
            DataRowCollection expiredSecretsData = Data.Provider.SecretGetAllExpiredForUser(Global.GetCurrentUser().Id).Rows;
            ExpiredSecretItem[] expiredSecrets = new ExpiredSecretItem[expiredSecretsData.Count];
            for (int i = 0; i < expiredSecretsData.Count; i++)
            {
                expiredSecrets[i] = new ExpiredSecretItem(expiredSecretsData[i]);
            }
            // Array.Sort uses the comparison defined by ExpiredSecretItem itself, so that type
            // sets the row order. An empty array sorts without error and binds an empty grid.
            Array.Sort(expiredSecrets);
            ExpiredSecretDataGrid.DataSource = expiredSecrets;
            if (!IsPostBack)
            {
                BindExpiredSecrets();
            }
        }

        private void BindExpiredSecrets()
        {
            ExpiredSecretDataGrid.DataBind();
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            this.ExpiredSecretDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.ExpiredSecretDataGrid_ItemDataBound);
            this.ExpiredSecretDataGrid.BindData += new System.EventHandler(this.ExpiredSecretDataGrid_BindData);

        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect( "Home.aspx" , true );
        }

        private void ExpiredSecretDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have no DataItem and are skipped.
            if (e.Item.DataItem != null)
            {
                ExpiredSecretItem expiredSecret = (ExpiredSecretItem)e.Item.DataItem;
                Zendedex.Foundation.WebControls.HyperLink secretNameHyperlink = (Zendedex.Foundation.WebControls.HyperLink)e.Item.FindControl("SecretNameHyperlink");
                Zendedex.Foundation.WebControls.Label secretTypeLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("SecretTypeLabel");
                Zendedex.Foundation.WebControls.Label expiredLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("ExpiredLabel");

                // The name is HTML-encoded so any markup in it shows as text. The type name and
                // date below are assigned without encoding.
                secretNameHyperlink.Text = HttpUtility.HtmlEncode(expiredSecret.SecretName);
                secretNameHyperlink.NavigateUrl = "SecretView.aspx?secretid=" + expiredSecret.SecretId.ToString();
                secretTypeLabel.Text = expiredSecret.SecretTypeName;
                // DateTime.ToString with no format uses the current culture's general date and
                // time pattern.
                expiredLabel.Text = expiredSecret.ExpirationDate.ToString();
            }
        }
 
        private void ExpiredSecretDataGrid_BindData(object sender, System.EventArgs e)
        {
            ExpiredSecretDataGrid.DataBind();
        }

    }
}
