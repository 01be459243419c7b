/*
 * Shows each product that has a prepaid setting as an HTML table and deletes a setting when the
 * page is requested with a Delete action. Page_Load opens the shared connection, then on a first
 * request sets the language-dependent labels, builds the table, and finally runs any delete named
 * in the query string. The edit and delete links in each row lead back to this page or to the edit
 * page with the IDs taken from that row. Errors from every step are appended to lbErrorMessage
 * rather than stopping the page, and Page_Unload closes the connection at the end of each request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

public partial class Preferences_SettingPrepaid : System.Web.UI.Page
{
    /// <summary>
    /// Shared by every method on the page; Page_Load replaces this instance with the one returned
    /// by EstablishConnection, and Page_Unload closes it.
    /// </summary>
    MySqlConnection objCon = new MySqlConnection();
    CDBUtil objDB = new CDBUtil();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults the language to 1 so the Convert.ToInt32 calls below always get a value; 1
        // selects English and 2 Thai text.
        if (Session["LangID"] == null) { Session["LangID"] = "1"; }

        // Open the database connection
        try
        {
            // If this throws, objCon keeps the unopened instance from its initializer, the error
            // text is added, and the page still goes on to query and render.
            objCon = objDB.EstablishConnection();
        }
        catch (Exception ex)
        {
            // Uses += so several errors from one request accumulate in the same label, each with
            // its full exception text.
            lbErrorMessage.Text += " - DataBase Connection Error : " + ex.ToString() + "<br>";
        }

        // Labels, the table and the delete run only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            InitialWidget(Convert.ToInt32(Session["LangID"]));
            GeneratePrepaid(Convert.ToInt32(Session["LangID"]));

            // All three conditions must hold, and Equals is case-sensitive, so only
            // ?Action=Delete&ProductID=15 style links from the table trigger a delete. The table
            // is built before the delete, so it still lists the removed row until the script below
            // reloads the page.
            if ((Request.QueryString["Action"] != null) && (Request.QueryString["Action"].Equals("Delete")) && (Request.QueryString["ProductID"] != null))
            {
                ConditionDeleteProductPrepaid(Request.QueryString["ProductID"]); // Call for delete product prepaid
            }
        }
    }

    /// <summary>
    /// Form Action Methods
    /// </summary>
    #region At First Form Run, Start to set all label

    private void InitialWidget(int langID)
    {
        lbLastUpdate.InnerText = "Last Update : 2016/02/08 GMT+7";
        // Any langID other than 1 or 2 leaves both texts unchanged.
        switch (langID)
        {
            case 1: // English Signed
                headerHTML.InnerText = "Product Prepaid Setting Page";
                lbLinkAddDialog.InnerText = "Add Product Prepaid";
                break;
            case 2: // Thai Signed
                headerHTML.InnerText = "หน้ากำหนดค่าสินค้า Prepaid";
                lbLinkAddDialog.InnerText = "เพิ่มสินค้า Prepaid";
                break;
            default:
                break;
        }
    }
    #endregion

    #region Delete Product Prepaid Condition

    /// <summary>
    /// This function call from Page_Load Event and deletes the prepaid setting of the product that selected.
    /// </summary>
    /// <param name="productId">ProductPrepaidID that delete</param>
    private void ConditionDeleteProductPrepaid(string productId)
    {
        long productPrepaidId;
        // Only text that parses as a long is accepted; "15" gives 15, while an empty or
        // non-numeric ID reports an error and returns without touching the database. Only the
        // parsed number's text is placed into the statement.
        if (!long.TryParse(productId, out productPrepaidId))
        {
            lbErrorMessage.Text += " - Delete product Prepaid Error : Invalid ProductID<br>";
            return;
        }

        // ProductPrepaidID holds the product's ProductID, as the list query's join shows, so the
        // ID from the row's link removes that product's setting.
        string deleteCmdSQL = "DELETE FROM productprepaidsetting " +
                              "WHERE ProductPrepaidID = " + productPrepaidId.ToString() + ";";

        try
        {
            // If execution throws, the success script is not registered and the error is shown
            // instead.
            objDB.sqlExecute(deleteCmdSQL, objCon);

            // Shows the alert, then loads the page without a query string; location.replace keeps
            // the Delete URL out of history, so a refresh or Back does not repeat the delete.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "reference_Update_script", "alert('Delete product prepaid success.');location.replace('SettingPrepaid.aspx');", true);
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Delete product Prepaid Error : " + ex.ToString() + "<br>";
        }
    }
    #endregion

    #region SQl command for query all product prepaid

    /// <summary>
    /// SQL Query Command
    /// </summary>
    #region Query Product Prepaid List

    /// <summary>
    /// This SQL command function call from GeneratePrepaid for take query result.
    /// </summary>
    /// <returns>a string of sql command</returns>
    private string SqlCommand_ProductPrepaid()
    {
        // Products are linked to their setting, price and the dept, group and level chain above
        // them. Because productprice is joined on pps.ProductPrepaidID, a product with no setting
        // has null there and drops out, so only products with a setting are listed. A product with
        // several matching price rows appears once per row. Rows are ordered by level, then group,
        // dept and product ordering.
        return "SELECT pps.ProductPrepaidID, p.ProductCode, p.ProductName, pl.ProductLevelID, pl.ProductLevelName, pg.ProductGroupID, pg.ProductGroupName, pd.ProductDeptID, pd.ProductDeptName, pp.ProductPrice, pps.AddPrepaidAmount, pps.ForMemberOnly, pps.ExpireDate, pps.ExpireDateAfterCreate, pps.UpdateDate " +
                        "FROM products p " +
                        "LEFT JOIN productprepaidsetting pps ON pps.ProductPrepaidID = p.ProductID " +
                        "INNER JOIN productprice pp ON pps.ProductPrepaidID = pp.ProductID " +
                        "INNER JOIN productdept pd ON p.ProductDeptID = pd.ProductDeptID " +
                        "INNER JOIN productgroup pg ON pd.ProductGroupID = pg.ProductGroupID " +
                        "INNER JOIN productlevel pl ON pg.ProductLevelID = pl.ProductLevelID " +
                        "ORDER BY pl.ProductLevelOrder ASC, pg.ProductGroupOrdering ASC, pd.ProductDeptOrdering ASC, p.ProductOrdering ASC";
    }
    #endregion

    #endregion

    /// <summary>
    /// Generate Prepaid for display the products that allow adding prepaid to table.
    /// </summary>
    /// <param name="langID">Language ID for specific string based on the language.</param>
    private void GeneratePrepaid(int langID)
    {
        // Starts empty so a failed query falls through to the placeholder row instead of failing
        // on a null table.
        DataTable prepaidDT = new DataTable();
        StringBuilder resHTML = new StringBuilder(); // Generate Table Header

        // Query the Product Prepaid To DataTable Object
        #region Query the prepaid products

        try
        {
            // Any exception leaves prepaidDT empty and is reported; the header and table shell are
            // still written.
            prepaidDT = objDB.List(SqlCommand_ProductPrepaid(), objCon);
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Query Product Prepaid Error : " + ex.ToString() + "<br>";
        }

        #endregion

        // Generate Table Header
        #region Generate Table Header

        resHTML.Append("<table class=\"report\" style=\"width:100%; border:1px solid black;\">");
        // Both header rows have 13 columns, matching the 13 cells written for each body row; with
        // any other langID no header row is written.
        switch (langID)
        {
            case 1:
                resHTML.Append("<tr><th>No.</th><th>Product Code</th><th>Product Name</th><th>Product Master</th><th>Product Group</th>" +
                       "<th>Product Dept</th><th>Product Price</th><th>Prepaid</th><th>Member Only</th><th>Expire Date</th>" +
                       "<th>Expire Date After Create</th><th>Update Date</th><th>Action</th></tr>");
                break;
            case 2:
                resHTML.Append("<tr><th>ลำดับ</th><th>รหัสสินค้า</th><th>ชื่อสินค้า</th><th>Master ของสินค้า</th><th>กลุ่มสินค้า</th>" +
                       "<th>หมวดสินค้า</th><th>ราคาสินค้า</th><th>จำนวนการเติม</th><th>เฉพาะสมาชิกเท่านั้น</th><th>วันหมดอายุ</th>" +
                       "<th>วันหมดอายุหลังจากสร้าง</th><th>วันที่ปรับปรุงข้อมูล</th><th>Action</th></tr>");
                break;
            default:
                break;
        }
        #endregion

        // Generate Table Body By Prepaid Products
        #region Generate Table Body By Prepaid Products

        try
        {
            if (prepaidDT.Rows.Count > 0)
            {
                // The row number shown is row + 1, so the first product is numbered 1.
                for (int row = 0; row < prepaidDT.Rows.Count; row++)
                {
                    // Defaults stand in for DBNull columns, so a null text column renders as an
                    // empty cell.
                    string productPrepaidId = "", productCode = "", productName = "", productMasterId = "",
                       productMasterName = "", productGroupId = "", productGroupName = "", productDeptId = "", productDeptName = "",
                       expireDate = "", expireDateAfterCreate = "", lastUpdateDate = "";
                    // Null numbers render as 0.00; both are later formatted with #,##0.00, so
                    // 1234.5 becomes 1,234.50 under an English culture.
                    double productPrice = 0, addPrepaid = 0;
                    bool memberOnly = false;

                    // This ID feeds both links; if it is null, the links carry an empty ProductID,
                    // which the delete's TryParse rejects.
                    if (prepaidDT.Rows[row]["ProductPrepaidID"] != System.DBNull.Value) { productPrepaidId = Convert.ToString(prepaidDT.Rows[row]["ProductPrepaidID"]); }
                    if (prepaidDT.Rows[row]["ProductCode"] != System.DBNull.Value) { productCode = Convert.ToString(prepaidDT.Rows[row]["ProductCode"]); }
                    if (prepaidDT.Rows[row]["ProductName"] != System.DBNull.Value) { productName = Convert.ToString(prepaidDT.Rows[row]["ProductName"]); }
                    if (prepaidDT.Rows[row]["ProductLevelID"] != System.DBNull.Value) { productMasterId = Convert.ToString(prepaidDT.Rows[row]["ProductLevelID"]); }
                    if (prepaidDT.Rows[row]["ProductLevelName"] != System.DBNull.Value) { productMasterName = Convert.ToString(prepaidDT.Rows[row]["ProductLevelName"]); }
                    if (prepaidDT.Rows[row]["ProductGroupID"] != System.DBNull.Value) { productGroupId = Convert.ToString(prepaidDT.Rows[row]["ProductGroupID"]); }
                    if (prepaidDT.Rows[row]["ProductGroupName"] != System.DBNull.Value) { productGroupName = Convert.ToString(prepaidDT.Rows[row]["ProductGroupName"]); }
                    if (prepaidDT.Rows[row]["ProductDeptID"] != System.DBNull.Value) { productDeptId = Convert.ToString(prepaidDT.Rows[row]["ProductDeptID"]); }
                    if (prepaidDT.Rows[row]["ProductDeptName"] != System.DBNull.Value) { productDeptName = Convert.ToString(prepaidDT.Rows[row]["ProductDeptName"]); }
                    if (prepaidDT.Rows[row]["ProductPrice"] != System.DBNull.Value) { productPrice = Convert.ToDouble(prepaidDT.Rows[row]["ProductPrice"]); }
                    if (prepaidDT.Rows[row]["AddPrepaidAmount"] != System.DBNull.Value) { addPrepaid = Convert.ToDouble(prepaidDT.Rows[row]["AddPrepaidAmount"]); }
                    // A null ForMemberOnly counts as false, which shows the cross image instead of
                    // the check image.
                    if ((prepaidDT.Rows[row]["ForMemberOnly"] != System.DBNull.Value) && (Convert.ToBoolean(prepaidDT.Rows[row]["ForMemberOnly"]))) { memberOnly = true; }
                    if (prepaidDT.Rows[row]["ExpireDate"] != System.DBNull.Value)
                    {
                        // Day, month, four-digit year, with the current culture's date separator
                        // replacing the slashes.
                        expireDate = Convert.ToDateTime(prepaidDT.Rows[row]["ExpireDate"]).ToString("dd/MM/yyyy");
                    }
                    // Shown as stored, with no date formatting.
                    if (prepaidDT.Rows[row]["ExpireDateAfterCreate"] != System.DBNull.Value) { expireDateAfterCreate = Convert.ToString(prepaidDT.Rows[row]["ExpireDateAfterCreate"]); }
                    if (prepaidDT.Rows[row]["UpdateDate"] != System.DBNull.Value)
                    {
                        // No format is given, so the current culture's general date and time
                        // pattern is used.
                        lastUpdateDate = Convert.ToDateTime(prepaidDT.Rows[row]["UpdateDate"]).ToString();
                    }

                    // Generate data into HTML Table
                    resHTML.Append
                        ("<tr>" +
                         "<td style=\"text-align:center; border: 1px solid black;\">" + (row + 1).ToString() + "</td>" +
                         "<td style=\"text-align:left; border: 1px solid black;\">" + productCode + "</td>" +
                         "<td style=\"text-align:left; border: 1px solid black;\">" + productName + "</td>" +
                         "<td style=\"text-align:left; border: 1px solid black;\">" + productMasterName + "</td>" +
                         "<td style=\"text-align:left; border: 1px solid black;\">" + productGroupName + "</td>" +
                         "<td style=\"text-align:left; border: 1px solid black;\">" + productDeptName + "</td>" +
                         "<td style=\"text-align:right; border: 1px solid black;\"><b>" + productPrice.ToString("#,##0.00") + "</b></td>" +
                         "<td style=\"text-align:right; border: 1px solid black;\"><b>" + addPrepaid.ToString("#,##0.00") + "</b></td>" +
                         "<td style=\"text-align:center; border: 1px solid black;\"><img src=\"../images/" + (memberOnly ? "checkbl.gif" : "crossbl.gif") + "\"></td>" +
                         "<td style=\"text-align:center; border: 1px solid black;\">" + expireDate + "</td>" +
                         "<td style=\"text-align:center; border: 1px solid black;\">" + expireDateAfterCreate + "</td>" +
                         "<td style=\"text-align:center; border: 1px solid black;\">" + lastUpdateDate + "</td>" +
                         "<td style=\"text-align:center; border: 1px solid black;\"><a href=\"SettingPrepaid_Edit.aspx?Action=Edit&ProductLevelID=" + productMasterId + "&ProductGroupID=" + productGroupId + "&ProductDeptID=" + productDeptId + "&ProductID=" + productPrepaidId + "\">" + ((langID == 2) ? "แก้ไข" : "Edit") + "</a>&nbsp;|&nbsp;" +
                             "<a href=\"SettingPrepaid.aspx?Action=Delete&ProductID=" + productPrepaidId + "\" OnClick='return confirm(\"Do you want to delete?\");'>" + ((langID == 2) ? "ลบ" : "Delete") + "</a></td>" +
                         "</tr>");
                }
            }
            else
            {
                // Placeholder row with the same 13 cells, used when the query returned nothing or
                // failed.
                resHTML.Append
                    ("<tr>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:left; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:left; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:left; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:left; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:left; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:right; border: 1px solid black;\">NaN</td>" +
                     "<td style=\"text-align:right; border: 1px solid black;\">NaN</td>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "<td style=\"text-align:center; border: 1px solid black;\">-</td>" +
                     "</tr>");
            }
        }
        catch (Exception ex)
        {
            // Rows appended before the exception stay in the builder, and the closing tag below is
            // still added.
            lbErrorMessage.Text += " - Bind Product Prepaid Error : " + ex.ToString() + "<br>";
        }
        #endregion

        resHTML.Append("</table>");
        // Replaces the control's content with the complete table on every first request.
        resultHTML.InnerHtml = resHTML.ToString();
    }

    /// <summary>
    /// At Unload Event Method
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Unload(object sender, EventArgs e)
    {
        // Runs at the end of each request, postbacks included, since the connection is opened on
        // every load.
        objCon.Close(); // Close the database connection
    }
}
