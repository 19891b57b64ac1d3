/*
 * Lets the user pick activated licences from a grid and release them together in one batch. On
 * load, the grid layout is built first. A modal loading dialog then supplies the licence rows,
 * which are written into visible and hidden columns. The release button rebuilds a Ticket from
 * each checked row's cells, including the hidden ones, and runs a token check for each product
 * family present. It then passes the tickets to a progress dialog and a result dialog. After those
 * dialogs close, the grid is reloaded the same way as at start-up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BridaNo;
using BridaNo.Classes;
using License;
using C1.Win.C1FlexGrid;
using LicenseManager;
using Internet;
using System.Threading;
using Ticket = License.TicketBroker.Ticket;

namespace BridaNo
{
    public partial class frmAllDeActivate : Form
    {
        private CancellationTokenSource _cs = new CancellationTokenSource();

        // フレックスグリッド列指標
        private enum grid_col
        {
            /// <summary>
            /// These values are the grid column indexes used by every read and write below. Column
            /// 0 has no name here, and the highest index, 11, needs the 12 columns that
            /// initFlexGrid sets.
            /// </summary>
            ChkBox = 1
            , ProductKbn = 2
            , ProductKbnNm = 3
            , ECCUBEID = 4
            , ProductName = 5
            , ProductCd = 6
            , FeatureMap = 7
            , LimitDate = 8
            , Serial = 9
            , firmcd = 10
            , cmactId = 11
        }

        // フレック表示データ
        public class GridInfoData
        {
            public bool DeActivate { get; set; }
            public string Productname { get; set; }
            public string ProductCd { get; set; }
            public uint FeatureCd { get; set; }
            public string ECCUBEID { get; set; }
            public string LimitDate { get; set; }
            public string Serial { get; set; }
            public string Cmactid { get; set; }
            // 製品区分
            public int productKbn { get; set; }

        }


        public frmAllDeActivate()
        {
            InitializeComponent();

        }

        #region デフォルトでコントロールをバインド
        /// <summary>
        /// Must run before setFlexGrid, because setFlexGrid uses the ChkBox style and column layout
        /// made here when it fills rows. The two version-info loads on the shared XmlDataStore run
        /// each time the form loads.
        /// </summary>
        private void initFlexGrid()
        {
            // データグリット初期設定
            initGridData();
            // XML情報を再読み込み
            XmlDataStore.GetInstanse().loadVerInfodata();
            XmlDataStore.GetInstanse().loadVerInfodataPM();
            fxgActivateList.SelectionMode = SelectionModeEnum.Default;
            fxgActivateList.DrawMode = DrawModeEnum.Normal;
            fxgActivateList.ScrollBars = ScrollBars.None;

            // セルのスタイルを設定
            // チェックボックススタイル
            fxgActivateList.Styles.Add("ChkBox");
            fxgActivateList.Styles["ChkBox"].DataType = typeof(Boolean);
            fxgActivateList.Styles["ChkBox"].ImageAlign = ImageAlignEnum.CenterCenter;


            // フレックスの列の設定を行う
            fxgActivateList.Cols.Count = 12;

            //非表示列の設定を行う
            fxgActivateList.Cols[(int)grid_col.cmactId].Visible = false;
            fxgActivateList.Cols[(int)grid_col.firmcd].Visible = false;
            fxgActivateList.Cols[(int)grid_col.FeatureMap].Visible = false;
            // Hidden columns still carry data. c1BtnDeActivate_Click reads ProductKbn, ProductCd,
            // FeatureMap, Serial and cmactId back from them to build each Ticket, so they must
            // stay filled even though the user never sees them.
            fxgActivateList.Cols[(int)grid_col.ProductCd].Visible = false;
            //大事
            fxgActivateList.Cols[(int)grid_col.ProductKbn].Visible = false;
            //大事
            fxgActivateList.Cols[(int)grid_col.Serial].Visible = false;
            // 横幅を指定する
            fxgActivateList.Cols[(int)grid_col.ChkBox].Width = 30;
            fxgActivateList.Cols[(int)grid_col.ProductKbnNm].Width = 80;
            fxgActivateList.Cols[(int)grid_col.ECCUBEID].Width = 130;
            fxgActivateList.Cols[(int)grid_col.ProductName].Width = 400;
            fxgActivateList.Cols[(int)grid_col.LimitDate].Width = 100;

            // ヘッダー情報を作成
            fxgActivateList[0, (int)grid_col.ProductKbn] = "プロダクト区分コード";
            fxgActivateList[0, (int)grid_col.ProductKbnNm] = "製品区分";
            fxgActivateList[0, (int)grid_col.ECCUBEID] = "ECCUBEID";
            fxgActivateList[0, (int)grid_col.ProductName] = "製品名";
            fxgActivateList[0, (int)grid_col.ProductCd] = "製品コード";
            fxgActivateList[0, (int)grid_col.FeatureMap] = "フィーチャーマップ";
            fxgActivateList[0, (int)grid_col.LimitDate] = "ライセンス期限";
            fxgActivateList[0, (int)grid_col.Serial] = "シリアル";
            fxgActivateList[0, (int)grid_col.cmactId] = "CmAct";
        }
        #endregion

        /// <summary>
        /// Blanks every row from 1 downward, leaving header row 0 as it is, and sets each row's
        /// height to 30. setFlexGrid calls this right after changing Rows.Count, so new rows get
        /// the height and no old values remain.
        /// </summary>
        private void initGridData()
        {
            // 行数を取得する
            int rowCount = fxgActivateList.Rows.Count;
            int colCount = fxgActivateList.Cols.Count;

            for (int rowIdx = 1; rowIdx < rowCount; rowIdx++)
            {
                fxgActivateList.Rows[rowIdx].Height = 30;

                for (int colIdx = 0; colIdx < colCount; colIdx++)
                {
                    fxgActivateList.SetData(rowIdx, colIdx, DBNull.Value, false);
                }
            }
        }

        /// <summary>
        /// ShowDialog blocks until the DEACTIVATE-mode loading dialog closes, and only then is its
        /// DeActivateData list read. Rows.Count becomes the list size plus the header row. For
        /// example, 3 licences give 4 rows, with data in rows 1 to 3 and rows filled in list order.
        /// </summary>
        private void setFlexGrid()
        {
            // 寄せ初期化
            InternetManger.GetInstance();

            // 件数
            int rows = 1;


            frmDspLoading frm = new frmDspLoading();
            frm.ActKbn = BridaNo.frmDspLoading.ACTIVATE_KBN.DEACTIVATE;
            frm.getDspData();
            frm.ShowDialog();

            List<GridInfoData> list = frm.DeActivateData;

            frm.Close();

            // 件数を設定する。
            fxgActivateList.Rows.Count = list.Count + 1;
            initGridData();

            foreach (var data in list)
            {
                // チェックボックス
                var boxcell = fxgActivateList.GetCellRange(rows, (int)grid_col.ChkBox);
                boxcell.Style = fxgActivateList.Styles["ChkBox"];

                fxgActivateList[rows, (int)grid_col.ChkBox] = data.DeActivate;
                fxgActivateList[rows, (int)grid_col.ProductName] = data.Productname;
                fxgActivateList[rows, (int)grid_col.ProductCd] = data.ProductCd;
                fxgActivateList[rows, (int)grid_col.FeatureMap] = data.FeatureCd;
                fxgActivateList[rows, (int)grid_col.ProductKbn] = data.productKbn;
                // Label rules: PRODUCT_KBN_LS shows プライム and PRODUCT_KBN_ESCON shows エスコン. Any
                // other value, PRODUCT_KBN_LS_INT included, falls back to エクシード, while the raw
                // value goes to the hidden ProductKbn column.
                String str = "エクシード";
                if (data.productKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS)
                {
                    str = "プライム";
                }
                else if (data.productKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)
                {
                    str = "エスコン";
                }
                fxgActivateList[rows, (int)grid_col.ProductKbnNm] = str;
                fxgActivateList[rows, (int)grid_col.ECCUBEID] = data.ECCUBEID;
                fxgActivateList[rows, (int)grid_col.LimitDate] = data.LimitDate;
                fxgActivateList[rows, (int)grid_col.Serial] = data.Serial;
                fxgActivateList[rows, (int)grid_col.cmactId] = data.Cmactid;

                rows++;
            }
            fxgActivateList.Refresh();
            // AllowFiltering is switched on in the designer, so any column filter the user has set
            // is applied again to the reloaded rows.
            fxgActivateList.ApplyFilters();


        }

        private void c1BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmAllDeActivate_Load(object sender, EventArgs e)
        {
            // フレックス初期化
            initFlexGrid();
            // フレックス作成
            setFlexGrid();
        }

        private int getProductKbn(string productCd)
        {
            // エクシードの場合
            if (BridaNo.Classes.XmlDataStore.GetInstanse().VerInfoXml.selectItemByProductCd(productCd) != null)
            {
                return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT;
            }

            // プライムの場合
            if (BridaNo.Classes.XmlDataStore.GetInstanse().VerInfoXmlP.selectItemByProductCd(productCd) != null)
            {
                return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS;
            }

            // いずれにも当てはまらない場合はエスコンとして返却
            return (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON;
        }

        private void c1BtnDeActivate_Click(object sender, EventArgs e)
        {
            // 解除するチケットの一覧
            List<Ticket> Tikets = new List<Ticket>();

            for (int rowIdx = 1; rowIdx < fxgActivateList.Rows.Count; rowIdx++)
            {
                // The cast relies on setFlexGrid having written a bool from data.DeActivate into
                // ChkBox for every data row.
                if ((Boolean)fxgActivateList[rowIdx, (int)grid_col.ChkBox] == true)
                {
                    // Ticket fields are parsed back from cell text. ProductKbn and ProductCd go
                    // through int.Parse and FeatureMap through uint.Parse, so those cells must
                    // hold plain numbers or a FormatException ends the click. The two empty
                    // strings and false are the same for every ticket.
                    Ticket Tiket = new Ticket(
                            int.Parse(fxgActivateList[rowIdx, (int)grid_col.ProductKbn].ToString()),
                            int.Parse(fxgActivateList[rowIdx, (int)grid_col.ProductCd].ToString()),
                            uint.Parse(fxgActivateList[rowIdx, (int)grid_col.FeatureMap].ToString()),
                            fxgActivateList[rowIdx, (int)grid_col.ProductName].ToString(),
                            "",
                            fxgActivateList[rowIdx, (int)grid_col.Serial].ToString(),
                            "",
                            fxgActivateList[rowIdx, (int)grid_col.ECCUBEID].ToString(),
                            fxgActivateList[rowIdx, (int)grid_col.cmactId].ToString(),
                        false);

                    Tikets.Add(Tiket);
                }
            }

            if (Tikets.Count == 0)
            {
                // With nothing checked, the method stops here, before any token check or dialog
                // runs.
                MessageBox.Show("解除したい製品を選択してください。", "まとめて解除", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // 再ログインを求める
            bool chktokenRet = true;
            // まず、プライムやエクシードのライセンスが存在するかどうかを調べる
            // 存在しない場合はトークンチェック不要
            // ライセンスが存在する場合
            if (Tikets.Exists(obj => obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT || obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS))
            {
                // トークンチェックを要求（プライム、エクシードはサーバーに鍵を送信する）
                chktokenRet = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT));
            }

            // The AND keeps a failed EXCEED/PRIME check when both kinds are selected.
            if(Tikets.Exists(obj => obj.ProductKbn == (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON))
            {
                // 製品区分がエスコンのライセンスが存在する場合もトークンチェックを要求
                chktokenRet = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)) && chktokenRet;
            }


            // トークンが切れている場合はメッセージ出して終了
            if (!chktokenRet)
            {
                // The token result combines up to two checks, each made only when a matching
                // ticket is selected: one for the PRIME and EXCEED kinds, one for ESCON. With only
                // ESCON rows selected, for example, the first check is skipped and the result is
                // the ESCON answer alone. A false result stops the method before any licence is
                // released.
                MessageBox.Show("ログインの期限が切れましたのでメニューランチャーをログアウトして再度ログインしてください。", "まとめて解除", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // 解除選択中画面表示
            LicenseManager.frmActivateLoading creFrm = new LicenseManager.frmActivateLoading(Tikets, 2);
            // The progress dialog receives the ticket list and the value 2. The result dialog is
            // built from creFrm.Tikets, read after the progress dialog closes rather than from the
            // local list, and is given the same 2.
            creFrm.ShowDialog();

            // 解除一覧画面表示
            LicenseManager.frmActivateResult resFrm = new LicenseManager.frmActivateResult(creFrm.Tikets, 2);
            resFrm.ShowDialog();

            // Reloading runs the loading dialog again and rebuilds the rows, so the checkmarks
            // follow the DeActivate values in the fresh data.
            setFlexGrid();
        }

        /// <summary>
        /// Checks every data row and skips header row 0; with no data rows the loop does nothing.
        /// The loop runs over all rows, so rows hidden by a column filter are checked too and would
        /// be included in a release.
        /// </summary>
        private void btnSetChkAll_Click(object sender, EventArgs e)
        {
            // 行数を取得する
            int rowCount = fxgActivateList.Rows.Count;

            //// すべて選択状態に変更する。
            for (int rowIdx = 1; rowIdx < rowCount; rowIdx++)
            {
                fxgActivateList[rowIdx, (int)grid_col.ChkBox] = true;
            }


        }

        /// <summary>
        /// Counterpart of btnSetChkAll_Click: clears ChkBox in every row from 1 on, including
        /// filtered-out rows, and leaves the header untouched.
        /// </summary>
        private void btnRemoveChk_Click(object sender, EventArgs e)
        {
            // 行数、列数を取得する
            int rowCount = fxgActivateList.Rows.Count;


            // 全選択状態を解除する。
            for (int rowIdx = 1; rowIdx < rowCount; rowIdx++)
            {
                fxgActivateList[rowIdx, (int)grid_col.ChkBox] = false;
            }

        }
    }
}
