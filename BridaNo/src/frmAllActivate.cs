/*
 * Lists the products that can be activated in bulk in a checkbox grid and activates the checked
 * ones. The constructor reads the stored LicenseSetting into bAllActivate, which then sets the
 * label text, the data the loading dialog returns, the confirmation prompt and the activation
 * dialog's SingleCheck flag. On Load, initFlexGrid sets up the columns before setFlexGrid fills
 * them from frmDspLoading.ActivateData. The activate button turns checked rows into tickets,
 * checks login tokens for the product kinds involved, runs the activation and result dialogs, then
 * reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using System.ComponentModel;

using BridaNo.Classes;
using System.Threading;

namespace BridaNo
{
    public partial class frmAllActivate : Form
    {

        public delegate void UpdateUI(List<License.TicketBroker.Ticket> retTicket);

        private CancellationTokenSource _cs = new CancellationTokenSource();

        //認証済み製品のライセンス認証の可否
        private bool bAllActivate;

        public frmAllActivate()
        {

            InitializeComponent();

            // If deserialization returns null, bAllActivate keeps its default of false, so each
            // product gets one license.
            LicenseSetting oLicenseSetting = Serializer.DeSerialize<LicenseSetting>("LicenseSetting");

            if (oLicenseSetting != null)
            {
                // Only LicenseKbn 1 turns the setting on; any other value turns it off.
                bAllActivate = (oLicenseSetting.LicenseKbn == 1) ? true : false;
            }

            // Runs after InitializeComponent so it overwrites the label text set by the designer.
            setExpTxt();
        }

        #region 表示項目 - GridInfo
        /// <summary>
        /// One grid row as returned by frmDspLoading.ActivateData; setFlexGrid copies each property
        /// into its grid_col column.
        /// </summary>
        public class GridInfoData
        {
            public bool Activate { get; set;}
            public String Productname { get; set;}
            public string ProductCd { get; set;}
            public uint FeatureCd { get; set;}
            public String ItemIdentification { get; set; }
            public String Cmactid { get; set; }
            public int productKbn { get; set; }
            public int MenuProductKbn { get; set; }
                
        }
        #endregion

        #region グリッド列
        /// <summary>
        /// Column indices in the grid; column 0 is the fixed row-header column, so Cols.Count of 11
        /// covers indices 0 to 10.
        /// </summary>
        private enum grid_col : int
        {
            ChkBox = 1,
            ProductKbn = 2,
            ProductKbnNm = 3,
            MenuProductKbn = 4,
            ProductName = 5,
            ProductCd = 6,
            FeatureMap = 7,
            itemId = 8,
            firmcd = 9,
            cmactId = 10,
        }
        #endregion

        #region 初期化
        /// <summary>
        /// The "ChkBox" style with DataType Boolean makes cells that use it draw as checkboxes;
        /// setFlexGrid assigns it per cell.
        /// </summary>
        private void initFlexGrid()
        {
            initGridData();
            fxgActivateList.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Default;
            fxgActivateList.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.Normal;
            fxgActivateList.ScrollBars = ScrollBars.None;
            fxgActivateList.Styles.Add("ChkBox");
            fxgActivateList.Styles["ChkBox"].DataType = typeof(Boolean);
            fxgActivateList.Styles["ChkBox"].ImageAlign = C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter ;

            //カラム数を定義
            fxgActivateList.Cols.Count = 11;

            // 列の非表示
            fxgActivateList.Cols[(int)grid_col.ProductKbn].Visible = false;     //リストID：製品区分
            fxgActivateList.Cols[(int)grid_col.MenuProductKbn].Visible = false; //リストID：メニュー製品区分
            fxgActivateList.Cols[(int)grid_col.FeatureMap].Visible = false;     //リストID：機能ﾏｯﾌﾟID
            fxgActivateList.Cols[(int)grid_col.itemId].Visible = false;         //リストID：品目固有情報
            fxgActivateList.Cols[(int)grid_col.firmcd].Visible = false;         //リストID：会社コード
            fxgActivateList.Cols[(int)grid_col.ProductCd].Visible = false;      //リストID:製品ｺｰﾄﾞ
            fxgActivateList.Cols[(int)grid_col.cmactId].Visible = false;        //リストID：会社識別ID


            //製品リスト ヘッダ行設定
            fxgActivateList[0, (int)grid_col.ProductKbnNm] = "製品区分";
            fxgActivateList[0, (int)grid_col.ProductName] = "製品名";

            // Widths are set only for the three visible columns; all the others are hidden above.
            fxgActivateList.Cols[(int)grid_col.ChkBox].Width = 30;
            fxgActivateList.Cols[(int)grid_col.ProductKbnNm].Width = 70;
            fxgActivateList.Cols[(int)grid_col.ProductName].Width = 470;


        }

        //グリッドの行データ初期化
        private void initGridData()
        {
            // Row 0 is the header, so only data rows are resized to height 30 and emptied to
            // DBNull.
            int row = fxgActivateList.Rows.Count;//行数を取得
            int col = fxgActivateList.Cols.Count;//列数を取得
            for (int i = 1; i < row; i++)
            {
                fxgActivateList.Rows[i].Height = 30;

                for (int j = 0; j < col; j++)
                {
                    fxgActivateList.SetData(i, j, DBNull.Value, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets the loading dialog's activation kind, license-type flag and bAllActivate, then
        /// calls getDspData before ShowDialog, and reads ActivateData only after the dialog closes.
        /// </summary>
        private void setFlexGrid()
        {
            //制御用
            int iRow = 1;

            //有効なライセンスを取得
            frmDspLoading f = new frmDspLoading();

            f.ActKbn = frmDspLoading.ACTIVATE_KBN.ACTIVATE;
            f.RegularLicense = rdbtn_Regular.Checked;
            f.AllActivate = bAllActivate;

            f.getDspData();
            f.ShowDialog();

            List<GridInfoData> infoData = f.ActivateData;

            // One extra row for the header, e.g. 3 items give 4 rows with data in rows 1 to 3.
            fxgActivateList.Rows.Count = infoData.Count + 1;

            //行幅を変更したときもinitGridData()を呼ばないと列全体がおかしくなってしまう。
            initGridData();     

            foreach (GridInfoData item in infoData)
            {
                //check box
                C1.Win.C1FlexGrid.CellRange cr = fxgActivateList.GetCellRange(iRow, (int)grid_col.ChkBox, iRow, (int)grid_col.ChkBox);
                cr.Style = fxgActivateList.Styles["ChkBox"];

                fxgActivateList[iRow, (int)grid_col.ChkBox] = item.Activate;
                fxgActivateList[iRow, (int)grid_col.ProductName] = item.Productname;
                fxgActivateList[iRow, (int)grid_col.ProductCd] = item.ProductCd;
                fxgActivateList[iRow, (int)grid_col.FeatureMap] = item.FeatureCd;
                fxgActivateList[iRow, (int)grid_col.ProductKbn] = item.productKbn;

                // Default name for any productKbn other than 1 or 2, e.g. 0 or 3 shows エクシード.
                string productKbnNm = "エクシード";

                switch (item.productKbn)
                {
                    case 1:
                        productKbnNm = "プライム";
                        break;
                    case 2:
                        productKbnNm = "エスコン";
                        break;

                }

                fxgActivateList[iRow, (int)grid_col.ProductKbnNm] = productKbnNm;
                fxgActivateList[iRow, (int)grid_col.MenuProductKbn] = item.MenuProductKbn;
                fxgActivateList[iRow, (int)grid_col.itemId] = item.ItemIdentification;
                fxgActivateList[iRow, (int)grid_col.cmactId] = item.Cmactid;

                iRow++;
            }

            //再描画
            fxgActivateList.Refresh();

            //絞り込み実行
            fxgActivateList.ApplyFilters();
        }

        private void c1BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void c1BtnActivate_Click(object sender, EventArgs e)
        {
            // Builds one ticket per checked data row; unchecked rows are skipped.
            List<License.TicketBroker.Ticket> Tickets = new List<License.TicketBroker.Ticket>();


            //認証するためのチケットを取得
            for (int i = 1; i < fxgActivateList.Rows.Count; i++)
            {
                if ((bool)fxgActivateList[i, (int)grid_col.ChkBox])
                {
                    // Numeric fields are rebuilt by parsing each cell's string; a MenuProductKbn
                    // of 2 makes the last argument true.
                    License.TicketBroker.Ticket tik = new License.TicketBroker.Ticket(
                        int.Parse(fxgActivateList[i, (int)grid_col.ProductKbn].ToString()),
                        int.Parse(fxgActivateList[i, (int)grid_col.ProductCd].ToString()),
                        uint.Parse(fxgActivateList[i, (int)grid_col.FeatureMap].ToString()),
                        fxgActivateList[i, (int)grid_col.ProductName].ToString(), "", "",
                        fxgActivateList[i, (int)grid_col.itemId].ToString(), "", "", (int)fxgActivateList[i, (int)grid_col.MenuProductKbn] == 2 ? true : false);

                    Tickets.Add(tik);
                }
            }

            //user選択なしはErrorを表示
            if (Tickets.Count == 0)
            {
                MessageBox.Show("認証したい製品を選択してください。", "まとめて認証", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            bool bTokenOk = true;

            // Any LS or LS_INT ticket triggers one token check under LS_INT; an ESCON ticket
            // triggers a second, and && keeps a failure from the first.
            if (Tickets.Exists(obj => (obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT || obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS)))
            {
                bTokenOk = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT));
            }

            if (Tickets.Exists(obj => (obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)))
            {
                // The ESCON check sits left of && so it still runs when the first check already
                // failed.
                bTokenOk = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)) && bTokenOk;
            }

            //トークンチェック
            if (bTokenOk == false)
            {
                MessageBox.Show("ログインの期限が切れましたのでメニューランチャーをログアウトして再度ログインしてください。", "まとめて認証", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // The confirmation appears only when the setting is on; answering No returns before
            // any activation starts.
            if (bAllActivate)
            {
                if (MessageBox.Show("「認証済み製品のライセンス認証を可能にする」が有効の設定です。" + Environment.NewLine 
                    + "すでに認証済みの製品でも、残りのライセンス分の認証が行われますが、" + Environment.NewLine 
                    + "実行してよろしいでしょうか？", "まとめて認証", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            //チケットを渡して認証
            LicenseManager.frmActivateLoading f = new LicenseManager.frmActivateLoading(Tickets,
                                                                            (int)LicenseManager.frmActivateLoading.SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE);
            // With the setting off, the activation dialog is told to activate one license per
            // product.
            f.SingleCheck = !bAllActivate;

            f.ShowDialog();

            //Activate失敗のチケットが返ってくる
            LicenseManager.frmActivateResult f2 = new LicenseManager.frmActivateResult(f.Tikets, (int)LicenseManager.frmActivateLoading.SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE);
            f2.ShowDialog();

            // Reloads the list after activation, so every checkbox is reset to the Activate values
            // that come back.
            setFlexGrid();
        }

        private void frmAllActivate_Load(object sender, EventArgs e)
        {
            // Columns, styles and headers must exist before setFlexGrid writes rows into them.
            initFlexGrid();

            setFlexGrid();
        }

        private void rdbtn_Single_CheckedChanged(object sender, EventArgs e)
        {
            setFlexGrid();
        }

        /// <summary>
        /// The two radio buttons share a group, so choosing either one changes this button and
        /// reloads the list with the new RegularLicense value.
        /// </summary>
        private void rdbtn_Regular_CheckedChanged(object sender, EventArgs e)
        {
            setFlexGrid();
        }

        private void btnSetChkAll_Click(object sender, EventArgs e)
        {
            // Loops over every data row by index, including rows that a filter hides.
            for (int i = 1; i < fxgActivateList.Rows.Count; i++)
            {
                fxgActivateList[i, (int)grid_col.ChkBox] = true;
            }
        }

        private void btnRemoveChk_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < fxgActivateList.Rows.Count; i++)
            {
                fxgActivateList[i, (int)grid_col.ChkBox] = false;
            }
        }

        private void lnkLicenseSetting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // SetSetting runs before ShowDialog; the setting is read back only after the dialog
            // closes.
            frmLicenseSetting f = new frmLicenseSetting();
            f.SetSetting();
            f.ShowDialog();

            LicenseSetting oLicenseSetting = Serializer.DeSerialize<LicenseSetting>("LicenseSetting");

            // If nothing can be deserialized, the earlier bAllActivate value stays.
            if (oLicenseSetting != null)
            {
                bAllActivate = (oLicenseSetting.LicenseKbn == 1) ? true : false;
            }

            setExpTxt();

            // Reloads because the loading dialog uses bAllActivate to decide which rows to return.
            setFlexGrid();
        }

        private void setExpTxt()
        {
            // Swaps both explanation labels to match bAllActivate; the constructor and the
            // settings link call this.
            if(bAllActivate)
            {
                lblExp1.Text = "「認証済み製品のライセンス認証を可能にする」が有効になっています。";
                lblExp2.Text = "そのため、各製品はライセンスがあるだけ認証されます。";
            }  
            else
            {
                lblExp1.Text = "各製品1ライセンスずつ認証されます。";
                lblExp2.Text = "ライセンスがあるだけ認証する場合は「認証済み製品のライセンス認証を可能にする」を有効にしてください。";
            }
        }
    }
}
