using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace MDMReferanceDataViwer
{
    public partial class _Default : System.Web.UI.Page
    {

        /// <summary>
        /// Holds appSettings "MainQuery", the SQL that fills lstTables; Page_Load writes the same
        /// ViewState key directly. Reads "" while unset.
        /// </summary>
        public string MainQuery
        {
            get { return Convert.ToString(ViewState["MainQuery"]); }
            set { ViewState["MainQuery"] = value; }
        }

        /// <summary>
        /// Row count of the last query run by bindDayanamicGrid; reads 0 before any query, since
        /// Convert.ToInt32(null) is 0.
        /// </summary>
        public int TotalRowsNum
        {
            get { return Convert.ToInt32(ViewState["TotalRowsNum"]); }
            set { ViewState["TotalRowsNum"] = value; }
        }

        /// <summary>
        /// Same ViewState key that btnLoad_Click and genrateQuery write directly; it holds the SQL
        /// that bindDayanamicGrid runs.
        /// </summary>
        public string FilerQuery
        {
            get { return Convert.ToString(ViewState["FilerQuery"]); }
            set { ViewState["FilerQuery"] = value; }
        }

        /// <summary>
        /// Posted values of declared controls are loaded before this runs, so on a postback
        /// lstTables already holds the new selection. The filter controls are rebuilt on every
        /// postback because dynamic controls do not survive between requests; created here, they
        /// still receive their posted text before btnLoad_Click reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    // Must be set before BindListControl, which reads this key.
                    ViewState["MainQuery"] = System.Configuration.ConfigurationManager.AppSettings["MainQuery"];

                    BindListControl();

                    if (string.IsNullOrEmpty(PageSizeTxt.Text))
                    {
                        PageSizeTxt.Text = "10";  // By default paging size is 10
                    }

                }

                catch (Exception be)   // To handle error when querying the reference data
                {

                    // Only an exception with this error code sets the alert; any other is caught
                    // with no message shown.
                    if (be is System.Runtime.InteropServices.ExternalException externalException && externalException.ErrorCode == -2146232008)
                    {
                        tdalter.Visible = false; 
                        lblAlertMsg.Visible = true;
                        lblAlertMsg.Text = "Network connection is closed , please try after some time or contact your administrator";                    
                    }          
                
                }
            }

            // On post back the advanced filter is rebuilt from the selected list query (see GenerateTable).
            // The filter column array is stored in Session["StringArray"]; it is null when the query has no filter columns.

            else
            {
                try
                {
                if (lstTables.SelectedIndex >= 0)
                {
                    string filterQuery = lstTables.SelectedValue;

                    // The column part is the text before the last FROM, found in any case, with
                    // only upper-case SELECT removed. E.g. "SELECT T.A "Code", T.B FROM T" gives "
                    // T.A "Code", T.B ", counted as 2 columns.
                    int lastindexOfFrom = filterQuery.Trim().ToUpper().LastIndexOf("FROM");


                    string vColumnList = filterQuery.Remove(lastindexOfFrom).Replace("SELECT", "");// get All columns part from the stringBuilder query

                    // Count number of column in the query part
                    int TotalColumnCount = CountStringOccurrences(vColumnList, ",");

                    // Any non-empty column part counts at least 1, so this is 0 only when nothing
                    // stands between SELECT and FROM.
                    if (TotalColumnCount > 0)
                    {
                        // create dynamic table with the name filter from the query part

                        GenerateTable(TotalColumnCount, filterQuery);
                        lblFilterAlertMsg.Visible = false;
                    }

                    else
                    {
                        lblFilterAlertMsg.Text = "Advance filter column(s) are not set, Please click on Load to view Data.";
                        lblFilterAlertMsg.Visible = true;
                        // With no array, btnLoad_Click runs the whole list query unfiltered.
                        Session["StringArray"] = null;
                    }


                }

                else
                {
                    // methodOnLoad shows the load controls; the lines after it hide them again, so
                    // they must stay after the call.
                    methodOnLoad();
                    btnLoad.Visible = false;
                    PageSizeTxt.Visible = false;
                    chkPaging.Visible = false;
                    tdalter.Visible = true;
                }
            }

            catch
            {
            }
            }


        }


        protected void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // A new load always starts on the first page.
                grdtableview.PageIndex = 0;

                // With paging on, the page size must be digits only and 1 to 100; with paging off
                // the box is not checked.
                bool IsSizevalidated = IsTextValidated(PageSizeTxt.Text);

                if (chkPaging.Checked && IsSizevalidated == false)
                {
                    lblAlertMsg.Text = "Invalid page size, please enter only numeric value.";
                    lblAlertMsg.Visible = true;

                    grdtableview.Visible = false;
                    lblResult.Visible = false;
                    btnExporttoExcel.Visible = false;
                    lblTableName.Visible = false;   

                }

                else if (chkPaging.Checked && (int.Parse(PageSizeTxt.Text) > 100 || int.Parse(PageSizeTxt.Text) < 1))
                {
                    lblAlertMsg.Text = "Allowed page size is from 1 to 100.";
                    lblAlertMsg.Visible = true;

                    grdtableview.Visible = false;
                    lblResult.Visible = false;
                    btnExporttoExcel.Visible = false;
                    lblTableName.Visible = false;  

                }

                else
                {
                    if (lstTables.SelectedIndex != -1)
                    {

                        lblAlertMsg.Visible = false;
                        string whereQuery = "";

                        // Paging code enable disable based on checked or not

                        if (chkPaging.Checked)
                        {
                            grdtableview.AllowPaging = true;
                            // Already checked to be 1 to 100, so the Int16 conversion fits.
                            grdtableview.PageSize = Convert.ToInt16(PageSizeTxt.Text);
                        }
                        else
                        {
                            grdtableview.AllowPaging = false;
                        }

                        // Get the string array from the session

                        string[,] StringArray = (string[,])Session["StringArray"];

                        //// Condition to check the session value is null. Session value array will be null when switching b/w sheet

                        if (StringArray == null)
                        {
                            // No filter controls for this query: the list query runs as it is.
                            ViewState["FilerQuery"] = lstTables.SelectedValue.Trim();
                            bindDayanamicGrid();      // Assign default list value as filter query 
                        }

                        else
                        {
                            // Get control array length to get how many control need to found from the string array from session
                            int iLength = StringArray.Length / 2;

                            //  based on the Session String Array Length found the control in the plarholder

                            DropDownList ddl;
                            TextBox Txt;

                            // If Column Count greater than 8 then found the control differently - with prefix ddl_,txt_ and the control index

                            if (iLength < 9)
                            {

                                for (int i = 0; i < iLength; i++)
                                {

                                    Txt = (TextBox)PlaceHolder1.FindControl(StringArray[i, 0]);
                                    // No need to check the null value for textbox
                                    if (string.IsNullOrEmpty(Txt.Text) == false)
                                    {
                                        // Quotes are doubled for the SQL literal. Filled boxes are
                                        // joined with OR, so a row matches if any one matches;
                                        // genrateQuery cuts the trailing OR.
                                        whereQuery += Txt.ID + " Like '%" + Txt.Text.Trim().Replace("'", "''") + "%' OR ";
                                    }

                                }

                                // Append where to filter query if  string arrya assigned any control values <<TextBox .text>>

                                if (!string.IsNullOrEmpty(whereQuery))
                                {
                                    // Turns the "_1_" of the control IDs back into ".", so
                                    // "T_1_CODE" becomes the column "T.CODE".
                                    whereQuery = whereQuery.IndexOf("_1_") > 0 ? whereQuery.Replace("_1_", ".") : whereQuery;
                                    genrateQuery(whereQuery);
                                }
                                else // if no filter value then lookup Query will be  <<BindLookUpQuery>> assigned as filter query

                                {
                                    ViewState["FilerQuery"] = lstTables.SelectedValue.Trim();
                                    bindDayanamicGrid();
                                }

                            }

                            else
                            {
                                // Six pairs: GenerateTable builds 2 rows of 3 here, and with 9 or
                                // more columns its loop never stops early.
                                for (int i = 0; i < 6; i++)
                                {

                                    ddl = (DropDownList)PlaceHolder1.FindControl("ddl_" + i);
                                    // Pairs left on the "-SELECT-" entry are skipped even when
                                    // text was typed.
                                    if (!string.IsNullOrEmpty(ddl.SelectedValue) && ddl.SelectedValue != "SELECT")
                                    {
                                        Txt = (TextBox)PlaceHolder1.FindControl("txt_" + i);
                                        if (string.IsNullOrEmpty(Txt.Text) == false)
                                        {
                                            // Here the column name comes from the dropdown value,
                                            // not from a control ID.
                                            whereQuery += ddl.SelectedValue + " Like '%" + Txt.Text.Trim().Replace("'", "''") + "%' OR ";
                                        }
                                    }
                                }



                                if (!string.IsNullOrEmpty(whereQuery))
                                {
                                    whereQuery = whereQuery.IndexOf("_1_") > 0 ? whereQuery.Replace("_1_", ".") : whereQuery;
                                    genrateQuery(whereQuery);
                                }

                                else
                                {

                                    ViewState["FilerQuery"] = lstTables.SelectedValue.Trim();
                                    bindDayanamicGrid();
                                }
                            }
                        }


                        // Every branch above ends in bindDayanamicGrid, which sets TotalRowsNum.
                        if (TotalRowsNum == 0)
                        {
                            lblAlertMsg.Text = "No Record Found In Selected Table";
                            lblAlertMsg.Visible = true;
                            grdtableview.Visible = false;
                            lblResult.Visible = false;
                            btnExporttoExcel.Visible = false;
                            lblTableName.Visible = false;
                        }
                        else
                        {
                            grdtableview.Visible = true;
                            btnExporttoExcel.Visible = true;
                            lblFilterAlertMsg.Visible = false;
                            lblResult.Visible = true;
                            lblTableName.Visible = true;

                            // The item text is the TABLENAMEDESC column bound in BindListControl.
                            string tableName = lstTables.SelectedItem.ToString();
                            lblTableName.Text = "  **  " + tableName + " TABLE  **  ";
                        }

                    }


                    else
                    {
                        // No table chosen: the alert shows with whatever text it last held.
                        lblAlertMsg.Visible = true;
                    }

                }

            }

            catch (Exception)
            {
                tdalter.Visible = false;
                lblAlertMsg.Visible = true;
                lblAlertMsg.Text = "Network Connection is closed , please try after some time or contact your administrator";
                throw;
            }

        }

        #region CalculateNumber of Column

        /// <summary>
        /// Counts fields separated by pattern: n separators give n + 1, empty text gives 0, other
        /// text without a separator gives 1 (whitespace too). E.g. "A, B, C" gives 3.
        /// </summary>
        public static int CountStringOccurrences(string text, string pattern)
        {
            // Loop through all instances of the string 'text'.
            int count = 0;
            int i = 0;
            // The pattern must not be empty: IndexOf would find it at i every time and i would
            // never advance.
            while ((i = text.IndexOf(pattern, i)) != -1)
            {
                i += pattern.Length;
                count++;  //Sums up the number of columns

            }

            if (count > 0)
            {
                count++;  // Adding 1 to the last attribute, since the last column will not have "," as a separator. 
            }
            else if ((!string.IsNullOrEmpty(text)))
            {
                count++; // It's just to handle single column selection, no "," needed

            }

            return count;
        }
        /// <summary>
        /// Needs ViewState["MainQuery"] set and a connection string named "ConnectionString". The
        /// first result table must have TABLENAMEDESC, the shown text, and FILTERQUERY, the SQL
        /// each item runs.
        /// </summary>
        public void BindListControl()
        {
            string strConnection = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

            //// Instantiate the SQLHelper that is used to fetch the data
            SqlHelpe objsqlhelper = new SqlHelpe(strConnection);

            //// Create a dataset which will hold the data extracted from the db 
            DataSet ds = new DataSet();

            ds = objsqlhelper.ExecuteSelectQuery(ViewState["MainQuery"].ToString());

            lstTables.DataSource = ds.Tables[0];

            lstTables.DataTextField = "TABLENAMEDESC";

            lstTables.DataValueField = "FILTERQUERY";

            lstTables.DataBind();


        }

        // Export to Excel - export live data from grid to excel
        protected void Download_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Sends the grid as HTML under an Excel content type with an .xls name.
                string attachment = "attachment; filename=Export.xls";
                Response.ClearContent();
                Response.AddHeader("content-disposition", attachment);
                Response.ContentType = "application/ms-excel";
                StringWriter sw = new StringWriter();
                HtmlTextWriter htw = new HtmlTextWriter(sw);
                HtmlForm frm = new HtmlForm();
                // Rows come from the DataSet saved by bindDayanamicGrid; the database is not
                // queried again.
                DataSet ds = (DataSet)Session["TaskTable"];
                grdDummy.DataSource = ds;

                grdDummy.DataBind();
                grdDummy.Visible = true;
                // The grid is rendered inside a temporary server form, which ASP.NET requires for
                // rendering a GridView; the form is first attached to the page.
                grdDummy.Parent.Controls.Add(frm);
                frm.Attributes["runat"] = "server";
                frm.Controls.Add(grdDummy);
                frm.RenderControl(htw);
                Response.Write(sw.ToString());
                // Stops the page so nothing more is written after the grid HTML.
                Response.End();
                grdDummy.Visible = true;


            }


            catch (System.Threading.ThreadAbortException) { throw; }  // Response.End: Mono does not always re-throw it out of the catch-all below
            catch { }
        }

        public String TestSpecial(string des)
        {
            char[] charArray = "!@#$%^&*(){}[]\"_+<>?/".ToCharArray();
            foreach (char c in des)
            {
                if (Array.IndexOf(charArray, c) != -1)
                {
                    return "des";
                }
            }
            return "des";

        }
        protected void grdtableview_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid keeps no data between requests, so the current filter query runs again
                // before the new page index is applied and bound.
                bindDayanamicGrid();

                grdtableview.PageIndex = e.NewPageIndex;
                grdtableview.DataBind();
            }
            catch { }
        }
        protected void grdtableview_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorts the DataSet saved in Session instead of running the query again. Binding a
                // DataTable uses its DefaultView, so the sort set here shows in the grid.
                DataSet DS = Session["TaskTable"] as DataSet;
                DataTable DT = DS.Tables[0];

                if (DT != null)
                {
                    // E.g. "CODE ASC", then "CODE DESC" on a second click of the same column.
                    DT.DefaultView.Sort =
                    e.SortExpression + " " + GetSortDirection(e.SortExpression);
                    grdtableview.DataSource = DT;
                    grdtableview.DataBind();
                }
            }
            catch
            {
                throw;
            }
        }
        protected void SortGridView(string sortExpression, string direction)
        {
            DataTable dt = grdtableview.DataSource as DataTable;

            if (dt != null)
            {
                DataView dv = new DataView(dt);
                dv.Sort = sortExpression + direction;
                grdtableview.DataSource = dv;
                grdtableview.DataBind();
            }
        }

        /// <summary>
        /// Toggles only for the same column after ASC: clicks on one column give ASC, DESC, ASC;
        /// another column starts again at ASC. The column and direction are always saved, so each
        /// call changes what the next one sees.
        /// </summary>
        private string GetSortDirection(string column)
        {
            // By default, set the sort direction to ascending.
            string sortDirection = "ASC";

            // Retrieve the last column that was sorted.
            string sortExpression = ViewState["SortExpression"] as string;

            if (sortExpression != null)
            {
                // Check if the same column is being sorted.
                // Otherwise, the default value can be returned.
                if (sortExpression == column)
                {
                    string lastDirection = ViewState["SortDirection"] as string;
                    if ((lastDirection != null) && (lastDirection == "ASC"))
                    {
                        sortDirection = "DESC";
                    }
                }
            }

            // Save new values in ViewState.
            ViewState["SortDirection"] = sortDirection;
            ViewState["SortExpression"] = column;

            return sortDirection;
        }
        #endregion



        /// <summary>
        /// True only for one or more ASCII digits; spaces, signs and "" fail. "0" passes here and
        /// is refused by the 1 to 100 check.
        /// </summary>
        private bool IsTextValidated(string strTextEntry)
        {
            // Regex to allow numeric values only for paging textbox

            Regex myRegex = new Regex("[^0-9]");

            // checking for validation pass-fail
            return !myRegex.IsMatch(strTextEntry) && strTextEntry != "";
        }

        protected void chkPaging_CheckedChange(object sender, EventArgs e)
        {
            if (chkPaging.Checked)
            {
                PageSizeTxt.Enabled = true;
            }
            else
            {
                PageSizeTxt.Enabled = false;
            }
        }


        /// <summary>
        /// Builds the filter controls for the selected list query and saves the column names in
        /// Session["StringArray"] for btnLoad_Click. It runs on every postback, so the control IDs
        /// must come out the same each time for posted text to reach them.
        /// </summary>
        private void GenerateTable(int columnCount, string lstValue)
        {
            int lastindexOfFrom;

            string vColumnList = lstTables.SelectedValue;

            string[,] sArray;

            // Condition to check stringbuilder query has any columns needed to be filter or not

            if (vColumnList.IndexOf(",") > 0)
            {
                // Get all columns found in the select query and split with ","
                lastindexOfFrom = lstValue.Trim().ToUpper().LastIndexOf("FROM");

                vColumnList = lstValue.Remove(lastindexOfFrom).Replace("SELECT", "");



                string[] vColumnArray = vColumnList.Split(',');
                sArray = new string[vColumnArray.Length, 2];


                for (int inti = 0; inti < vColumnArray.Length; inti++)
                {
                    // Text before the first double quote is the column, the rest the label: T.CODE
                    // "Code" gives T.CODE and Code.
                    if (vColumnArray[inti].IndexOf("\"") > 0)
                    {
                        int CharPosi = vColumnArray[inti].IndexOf("\"");
                        sArray[inti, 0] = vColumnArray[inti].Substring(0, CharPosi).Trim();
                        sArray[inti, 1] = vColumnArray[inti].Substring(CharPosi).Replace("\"", "").Trim();
                    }
                    else
                    {
                        //found which don't have label assigned
                        sArray[inti, 0] = vColumnArray[inti].Trim();
                        sArray[inti, 1] = vColumnArray[inti].Replace("\"", "").Trim();

                    }
                }



            }

            else    // if string builder query doesn't have ,in side the query, we can check query has been passed as single column name
            {
                sArray = new string[1, 2];

                if (vColumnList.IndexOf("\"") > 0)
                {
                    int CharPosi = vColumnList.IndexOf("\"");
                    sArray[0, 0] = vColumnList.Substring(0, CharPosi).Trim();
                    sArray[0, 1] = vColumnList.Substring(CharPosi).Replace("\"", "").Trim();
                }
                else
                {
                    //found which don't have label assigned
                    sArray[0, 0] = vColumnList.Trim();
                    sArray[0, 1] = vColumnList.Replace("\"", "").Trim();
                }
            }



            // The column's dot is stored as "_1_" so it stays out of the control ID; btnLoad_Click
            // turns it back. The label drops everything up to its first dot, e.g. T.CODE gives
            // CODE.
            for (int inti = 0; inti < sArray.Length / 2; inti++)
            {
                sArray[inti, 0] = sArray[inti, 0].Replace(".", "_1_");
                sArray[inti, 1] = sArray[inti, 1].IndexOf(".") > 0 ? sArray[inti, 1].Substring(sArray[inti, 1].IndexOf(".") + 1) : sArray[inti, 1];

            }

            // Col1 carries the column in ID form (dropdown value), Col2 the label (dropdown text).
            DataTable lstSource = new DataTable();

            lstSource.Columns.Add("Col1");

            lstSource.Columns.Add("Col2");

            for (int inti = 0; inti < sArray.Length / 2; inti++)
            {
                DataRow row = lstSource.NewRow();
                row["Col1"] = sArray[inti, 0];
                row["Col2"] = sArray[inti, 1];
                lstSource.Rows.Add(row);
            }




            // assign the arry of the string value to session
            Session["StringArray"] = sArray;

            // If Column count greater than 8 display table in 3 column else display the table in 4 columns

            if (columnCount > 8)
            {

                // More than 8 columns: a fixed 2 x 3 grid of six dropdown and textbox pairs, where
                // the user picks the column for each box.
                int roundRows = 2;
                int k = 0;

                Table tbl = new Table(); tbl.ID = "Table1";

                PlaceHolder1.Controls.Add(tbl);

                for (int j = 0; j < roundRows; j++)
                {
                    TableRow vRow1 = new TableRow();
                    for (int r = 0; r < 3; r++)
                    {
                        TableCell vcell1 = new TableCell();

                        Label colLbl1 = new Label();
                        colLbl1.Width = 25;
                        colLbl1.Text = "&nbsp;&nbsp;";

                        DropDownList ddlCol = new DropDownList();
                        // Added as a plain HTML attribute; it wires no server-side event.
                        ddlCol.Attributes.Add("EventHandler", "SelectedIndexChanged");
                        ddlCol.CssClass = "DropDownText";
                        // The IDs ddl_k and txt_k, k from 0 to 5, are what btnLoad_Click looks up.
                        ddlCol.ID = "ddl_" + k;

                        ddlCol.DataSource = lstSource;

                        ddlCol.DataTextField = lstSource.Columns["Col2"].ToString();
                        ddlCol.DataValueField = lstSource.Columns["Col1"].ToString();
                        ddlCol.DataBind();

                        // The "SELECT" value marks an unused pair, which btnLoad_Click skips.
                        ddlCol.Items.Insert(0, new ListItem("-SELECT-", "SELECT"));
                        ddlCol.SelectedIndex = 0;
                        TextBox colTxt = new TextBox();
                        colTxt.ID = "txt_" + k;
                        colTxt.Attributes.Add("EventHandler", "TextChanged");

                        vcell1.Controls.Add(ddlCol);
                        vcell1.Controls.Add(colLbl1);
                        vcell1.Controls.Add(colTxt);
                        vRow1.Cells.Add(vcell1);

                        k++;
                        if ((j * 3) + r == columnCount - 1)  //To stop the loop for last row if a row don't have all the columns
                        {
                            break;
                        }
                    }



                    tbl.Rows.Add(vRow1);
                }
            }

            else
            {

                // One row per four columns, rounded up: 6 columns give 2 rows, the second with 2
                // cells.
                int roundRows = (int)System.Math.Ceiling(Convert.ToDouble(columnCount) / Convert.ToDouble(4));
                int k = 0;

                Table tbl = new Table(); tbl.ID = "Table1";

                PlaceHolder1.Controls.Add(tbl);

                for (int j = 0; j < roundRows; j++)
                {
                    TableRow vRow1 = new TableRow();

                    for (int r = 0; r < 4; r++)
                    {
                        TableCell vcell1 = new TableCell();

                        Label colLbl1 = new Label();
                        colLbl1.CssClass = "captions";
                        colLbl1.Width = 130;
                        colLbl1.ID = "Lable_" + j + "Col_" + r;
                        // k runs over the columns in order; the break below stops at the last one,
                        // so k never passes the array.
                        colLbl1.Text = sArray[k, 1];

                        TextBox colTxt = new TextBox();
                        // The ID is the column name in "_1_" form, which btnLoad_Click uses as the
                        // SQL column.
                        colTxt.ID = sArray[k, 0];
                        colTxt.Attributes.Add("EventHandler", "TextChanged");

                        vcell1.Controls.Add(colLbl1);
                        vcell1.Controls.Add(colTxt);
                        vRow1.Cells.Add(vcell1);

                        k++;
                        if ((j * 4) + r == columnCount - 1)  //To stop the loop for last row if a row don't have all the columns
                        {
                            break;
                        }
                    }



                    tbl.Rows.Add(vRow1);
                }

            }

        }

        // Build where query using advance filter and switch b/w dropdown filters

        public void genrateQuery(string whereQuery)
        {
            // Expects the text built in btnLoad_Click, ending in "OR ".
            if (whereQuery.Length > 0)
            {
                // Cuts the trailing OR: "A Like '%x%' OR B Like '%y%' OR " becomes "A Like '%x%'
                // OR B Like '%y%' ".
                int I = whereQuery.LastIndexOf("OR");
                whereQuery = I > 0 ? whereQuery.Substring(0, I) : null;

                string vColumnList = lstTables.SelectedValue;


                // Split query from where andorder by query  
                int orderbyIndex = vColumnList.ToUpper().IndexOf("ORDER BY");

                int wherebyIndex = vColumnList.ToUpper().LastIndexOf("WHERE");


                string orderbyQuery = orderbyIndex > 0 ? vColumnList.Substring(orderbyIndex) : "";
                string partOfWhereQuery = null;
                string assignBaseQuery = null;

                if (wherebyIndex < 0)
                {
                    if (orderbyIndex > 0)
                    {
                        assignBaseQuery = vColumnList.Substring(0, orderbyIndex);
                    }

                    else
                    {
                        assignBaseQuery = vColumnList;
                    }

                    // No WHERE in the list query: the filter becomes the WHERE clause, placed
                    // before any ORDER BY.
                    partOfWhereQuery = partOfWhereQuery + " WHERE " + whereQuery;

                }

                else
                {
                    if (orderbyIndex > 0)
                    {
                        partOfWhereQuery = vColumnList.Substring(wherebyIndex, (orderbyIndex - wherebyIndex)).Trim();
                    }
                    else
                    {
                        partOfWhereQuery = vColumnList.Substring(wherebyIndex).Trim();
                    }

                    assignBaseQuery = vColumnList.Substring(0, wherebyIndex);

                    // The filter goes in brackets after AND so its OR terms cannot widen the
                    // existing WHERE. E.g. "SELECT A FROM T WHERE X=1 ORDER BY A" becomes "SELECT
                    // A FROM T WHERE X=1 AND (A Like '%q%' )ORDER BY A".
                    partOfWhereQuery = partOfWhereQuery + " AND (" + whereQuery + ")";
                }

                // Append base query with where query with orderby query
                string sFilerQuery = assignBaseQuery + partOfWhereQuery + orderbyQuery;

                ViewState["FilerQuery"] = sFilerQuery;

                // bind dynamic where query to grid via FilerQuery viewstate
                bindDayanamicGrid();

            }

            // Dflt list value : querying with selected list query string (everytime when changing the dropdown value)

            else
            {

                // An empty filter runs the list query up to its "$$" marker; without one IndexOf
                // gives -1 and Substring throws.
                int markerIndex = lstTables.SelectedValue.IndexOf("$$");
                ViewState["FilerQuery"] = lstTables.SelectedValue.Substring(0, markerIndex);
                bindDayanamicGrid();

            }

        }


        // Bind generated dynamic query to grid or bind dflt list value to grid (based on filter condition will call both method)

        public void bindDayanamicGrid()
        {
            // Runs FilerQuery, or the list value when it is empty; ViewState["FilerQuery"] must be
            // set, as null throws at ToString. Saves the DataSet in Session for sorting and export
            // and sets TotalRowsNum for btnLoad_Click.
            string strConnection = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

            //// Instantiate the SQLHelper that is used to fetch the data
            SqlHelpe objsqlhelper = new SqlHelpe(strConnection);

            //// Create a dataset which will hold the data extracted from the db 
            DataSet ds = new DataSet();


            // Times only the database call, not the binding.
            DateTime first = DateTime.Now;

            if (!string.IsNullOrEmpty(ViewState["FilerQuery"].ToString()))
            {
                ds = objsqlhelper.ExecuteSelectQuery(ViewState["FilerQuery"].ToString());

            }
            else
            {
                ds = objsqlhelper.ExecuteSelectQuery(lstTables.SelectedValue);
            }

            TotalRowsNum = ds.Tables[0].Rows.Count;

            DateTime secondTime = DateTime.Now;
            TimeSpan diff = secondTime.Subtract(first);

            lblResult.Text = "<b>" + ds.Tables[0].Rows.Count.ToString() + "</b>" +
                                 " Rows returned in <b>" + diff.Minutes + " </b> min.<b> " + diff.Seconds + "." + diff.Milliseconds + " </b> seconds";

            grdtableview.Visible = true;
            grdtableview.DataSource = ds;
            grdtableview.DataBind();
            Session["TaskTable"] = ds;
        }

        protected void lstTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Page_Load has already built the filter controls for the new selection; this only
            // resets the view.
            methodOnLoad();

        }

        /// <summary>
        /// Hides the old results and turns paging on with size 10 for a new table.
        /// </summary>
        private void methodOnLoad()
        {
            tdalter.Visible = false;
            btnLoad.Visible = true;
            chkPaging.Visible = true;
            PageSizeTxt.Visible = true;
            lblAlertMsg.Visible = false;
            grdtableview.Visible = false;
            lblTableName.Visible = false;
            btnExporttoExcel.Visible = false;
            lblResult.Visible = false;
            PageSizeTxt.Text = "10";
            chkPaging.Checked = true;

        }


    }




}
