/*
 * Shows the expiry dates of one product's time-limited licences in a small grid. The
 * three-argument constructor stores the product name, code and feature map. On load, the grid is
 * cleared, given its headers, and filled with one row per matching licence from the shared
 * LicenseStore.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BridaNo;
using BridaNo.Classes;
using LicenseManager;
using License;
using C1.Win.C1FlexGrid;
using Internet;

namespace BridaNo
{
    public partial class frmTimeLimitList : Form
    {
        private string ProductNm;
        private string ProductCd;
        private uint FeatureMap;

        private enum grid_col
        {
            ProductName = 1
            , LimitDate = 2
        }

        public frmTimeLimitList()
        {
            InitializeComponent();

        }

        /// <summary>
        /// These three values are the filter key in setFlexGrid and the product name shown on every
        /// row.
        /// </summary>
        public frmTimeLimitList(string productNm, string productCd, uint featureMap)
        {
            InitializeComponent();

            this.ProductNm = productNm;
            this.ProductCd = productCd;
            this.FeatureMap = featureMap;

        }

        #region デフォルトでコントロールをバインド
        private void initFlexGrid()
        {
            // データグリット初期設定
            initGridData();

            fxgLimitList.SelectionMode = SelectionModeEnum.Default;
            fxgLimitList.DrawMode = DrawModeEnum.OwnerDraw;
            fxgLimitList.Styles.Normal.Border.Direction = BorderDirEnum.Horizontal;
            fxgLimitList.ScrollBars = ScrollBars.None;

            // 列数はColumnInfo

            // ヘッダー情報を作成
            fxgLimitList[0, (int)grid_col.ProductName] = "製品名";
            fxgLimitList[0, (int)grid_col.LimitDate] = "有効期限";
        }
        #endregion

        /// <summary>
        /// Clears from row 0, header included. initFlexGrid must therefore call this before writing
        /// the header texts, or those headers would be erased.
        /// </summary>
        private void initGridData()
        {
            // 行数、列数を取得する
            int rowCount = fxgLimitList.Rows.Count;
            int colCount = fxgLimitList.Cols.Count;

            for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
            {
                for (int colIdx = 0; colIdx < colCount; colIdx++)
                {
                    fxgLimitList.SetData(rowIdx, colIdx, DBNull.Value, false);
                }
            }
        }

        private void frmTimeLimitList_Load(object sender, EventArgs e)
        {
            // フレックス初期化
            initFlexGrid();
            // フレックス作成
            setFlexGrid();
        }

        private void setFlexGrid()
        {
            // 寄せ初期化
            InternetManger.GetInstance();

            // 件数
            int rows = 1;

            // A licence matches only when both ProductCd and FeatureMap equal this form's values
            // and ExpiredDate is not empty, so licences without an expiry are left out. For
            // example, two dated licences give Rows.Count 3, with rows 1 and 2 each showing the
            // same ProductNm beside its own date.
            List<LicenseData> list = LicenseStore.GetInstanse().lstLicense.FindAll(obj => obj.ProductCd == ProductCd && obj.FeatureMap == FeatureMap && obj.ExpiredDate != "");

            // 行数を設定する。
            // 設定できる行数は、単位製品が有する有効期限有のライセンス数
            fxgLimitList.Rows.Count = list.Count + 1;

            foreach(var license in list)
            {
                fxgLimitList[rows, (int)grid_col.ProductName] = ProductNm;
                fxgLimitList[rows, (int)grid_col.LimitDate] = license.ExpiredDate;

                rows++;

            }
            fxgLimitList.Refresh();
        }

        private void c1BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
