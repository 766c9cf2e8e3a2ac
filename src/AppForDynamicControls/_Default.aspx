<%@ Page Title="Home Page" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="MDMReferanceDataViwer._Default" %>

<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <Triggers>
            <asp:PostBackTrigger ControlID="btnExporttoExcel" />
        </Triggers>
        <ContentTemplate>
            <asp:Label ID="Label2" runat="server" Text="Reference tables" />
            <br />
            <asp:ListBox ID="lstTables" runat="server" AutoPostBack="true" Rows="6" OnSelectedIndexChanged="lstTables_SelectedIndexChanged" />
            <br />
            <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
            <asp:Button ID="btnLoad" runat="server" Text="Load" Visible="false" OnClick="btnLoad_Click" />
            <asp:CheckBox ID="chkPaging" runat="server" Text="Paging" Checked="true" AutoPostBack="true" Visible="false" OnCheckedChanged="chkPaging_CheckedChange" />
            <asp:TextBox ID="PageSizeTxt" runat="server" Columns="4" Visible="false" />
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
                <ProgressTemplate>Loading...</ProgressTemplate>
            </asp:UpdateProgress>
            <br />
            <asp:Label ID="lblAlertMsg" runat="server" ForeColor="Red" Text="Please select a table from the list." Visible="false" />
            <asp:Label ID="lblFilterAlertMsg" runat="server" ForeColor="Red" Visible="false" />
            <br />
            <asp:ImageButton ID="btnExporttoExcel" runat="server" AlternateText="Export to Excel" Visible="false" OnCommand="Download_Click" />
            <asp:Label ID="lblTableName" runat="server" Visible="false" />
            <asp:GridView ID="grdtableview" runat="server" AllowSorting="true" Visible="false" OnSorting="grdtableview_Sorting" OnPageIndexChanging="grdtableview_PageIndexChanging" />
            <table id="tdalter" runat="server">
                <tr>
                    <td><asp:Label ID="lbltblSelAlert" runat="server" Text="Select a table from the list to view its data." /></td>
                </tr>
            </table>
            <asp:Label ID="lblResult" runat="server" Visible="false" />
            <asp:GridView ID="grdDummy" runat="server" Visible="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
