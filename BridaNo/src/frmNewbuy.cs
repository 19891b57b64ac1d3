/*
 * Shows the products of one category in a grid. The current category is kept in pKbn. On load,
 * frmNewbuy_Load picks PRIME when ApiSetting.PRIME_ONLY is set and EXCEED otherwise, then prepares
 * the grid, fills it and colours the links. Each link handler changes pKbn and fills the grid
 * again. Each row's thumbnail, product ID and store URL come from fxgProductList_OwnerDrawCell,
 * which reads pKbn again for every painted cell. So the Click handler can only open a store URL
 * for a row that has already been painted.
 */
using C1.Win.C1FlexGrid;
using System.Drawing;
using System;
using System.Windows.Forms;
using BridaNo.Classes;
using Internet;
using BridaNo.XmlClasses;

namespace BridaNo
{
    public partial class frmNewbuy : frmTemplate
    {
        /// <summary>
        /// 商品列挙型
        /// </summary>
        private enum ProductKbn : int
        {
            /// <summary>
            /// エクシード
            /// </summary>
            EXCEED = 0,
            /// <summary>
            /// プライム
            /// </summary>
            PRIME = 1,
            /// <summary>
            /// セット商品
            /// </summary>
            SETPRDCT = 2,
        }

        /// <summary>
        /// カラム
        /// </summary>
        private enum grid_col : int
        {
            /// <summary>
            /// These values are grid column indexes. Column 0 is never used here.
            /// </summary>
            ProductName = 1,
            CartButton = 2,
            ProductId = 3,
            StoreUrl = 4
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public frmNewbuy() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 商品区分 グローバル
        /// </summary>
        ProductKbn pKbn { get; set; }

        /// <summary>
        /// Loaded lazily by the first MouseEnterCell or MouseLeaveCell and then reused for every
        /// later hover.
        /// </summary>
        private Image storeEnterImage = null;
        private Image storeLeaveImage = null;

        /// <summary>
        /// グリッド初期化
        /// </summary>
        private void initFlexGrid()
        {
            // Clears whatever cells the grid already holds before its layout is changed.
            initGridData();
            // With no fixed rows, grid row i is product_detail[i]. setFlexGrid and OwnerDrawCell
            // both depend on this.
            this.fxgProductList.Rows.Fixed = 0;
            this.fxgProductList.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            // Without OwnerDraw, fxgProductList_OwnerDrawCell never fires, so thumbnails, hidden
            // IDs and store URLs are never set.
            this.fxgProductList.DrawMode = DrawModeEnum.OwnerDraw;
            this.fxgProductList.Styles.Normal.Border.Direction = BorderDirEnum.Horizontal;
            this.fxgProductList.ScrollBars = ScrollBars.None;
            this.fxgProductList.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            // 480 + 105 = 585 pixels fits the 590-pixel client width, and scroll bars are turned
            // off.
            this.fxgProductList.Cols[(int)grid_col.ProductName].Width = 480;
            this.fxgProductList.Cols[(int)grid_col.CartButton].Width = 105;
            // A white highlight keeps the selected row's background unchanged. The double focus
            // border set below marks the current cell instead.
            this.fxgProductList.Styles.Highlight.BackColor = Color.White;
            this.fxgProductList.FocusRect = FocusRectEnum.Solid;
            this.fxgProductList.Styles.Focus.Border.Color = System.Drawing.SystemColors.Highlight;
            this.fxgProductList.Styles.Focus.Border.Direction = BorderDirEnum.Both;
            this.fxgProductList.Styles.Focus.Border.Style = BorderStyleEnum.Double;
            this.fxgProductList.Styles.Focus.Border.Width = 2;
	        // The hover handlers look this style up by name. It must therefore exist before the
	        // first mouse event over the grid.
	        this.fxgProductList.Styles.Add("ImageStore");
	        this.fxgProductList.Styles["ImageStore"].ImageAlign = ImageAlignEnum.CenterCenter;
        }

        /// <summary>
        /// 予めGridのRowを設定しておく
        /// </summary>
        private void initGridData()
        {
            var rCnt = this.fxgProductList.Rows.Count;
            var cCnt = this.fxgProductList.Cols.Count;

            for (int i = 0; i < rCnt; i++)
            {
                for (int j = 0; j < cCnt; j++)
                {
                    // Passing false as the last argument stores DBNull without converting it to
                    // the column's data type.
                    this.fxgProductList.SetData(i, j, DBNull.Value, false);
                }
            }
        }

        /// <summary>
        /// グリッド値設定
        /// </summary>
        private void setFlexGrid(ProductKbn pKbn)
        {
            var ins = InternetManger.GetInstance();

            var i = 0;
            // Product data comes from the XmlDataStore singleton. The enum value (0, 1 or 2)
            // selects the category.
            var xmlProduct = XmlDataStore.GetInstanse().all_data.products;
            XmlClasses.ProductInfo productInfo = xmlProduct.GetProductInfo((int)pKbn);

            // Resizing the grid to the product count keeps row indexes in range for OwnerDrawCell.
            // For example, 5 products give rows 0 to 4.
            this.fxgProductList.Rows.Count = productInfo.product_detail.Count;
            // The image is read again from the install folder on every category switch, then
            // scaled by 0.9 through DoImageReSize.
            Image storeImage = Image.FromFile($@"{RegInfo.getInsatllPath()}res\store.png");
            storeImage = DoImageReSize(storeImage, 0.9);
            foreach (XmlClasses.ProductItem pItem in productInfo.product_detail)
            {
                this.fxgProductList[i, (int)grid_col.ProductName] = pItem.ProductName;//Column pro_name
                // The store image is a background of the whole cart column, so every row shows it.
                // The hover handlers lay a cell image on top of it.
                this.fxgProductList.Cols[(int)grid_col.CartButton].StyleNew.BackgroundImage = storeImage;
                this.fxgProductList.Cols[(int)grid_col.CartButton].Style.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
                this.fxgProductList.Cols[(int)grid_col.CartButton].Style.TextAlign = TextAlignEnum.CenterCenter;
                i++;
            }
            // Repainting raises OwnerDrawCell, which loads thumbnails and writes the ID and URL
            // columns.
            this.fxgProductList.Refresh();
        }

        /// <summary>
        /// 商品一覧 オーナードロー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fxgProductList_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            var ins = InternetManger.GetInstance();
            // These are the defaults when there is no thumbnail. The text is then drawn at X+30,
            // Y+27, and the row is 64 pixels high.
            var imgWidth = 10;
            var imgHeight = 64;

            if (e.Col == (int)grid_col.ProductName)
            {
                // Uses e.Row as the index into the current category's list. This relies on
                // Rows.Count matching the list length.
                XmlClasses.ProductItem pro = XmlDataStore.GetInstanse().all_data.products.GetProductInfo((int)pKbn).product_detail[e.Row];

                Bitmap bmp1 = null;
                // A ThumbnailUrl equal to ApiSetting.ImgUrl() is not fetched, and the defaults are
                // kept.
                if (pro.ThumbnailUrl != ApiSetting.ImgUrl())
                {
                    // Runs on every repaint of the cell. A null result leaves the default size.
                    bmp1 = ins.GetWebImage(pro.ThumbnailUrl);
                }

                if (bmp1 != null)
                {
                    e.Graphics.DrawImage(bmp1, e.Bounds.X, e.Bounds.Y);
                    imgWidth = bmp1.Width;
                    imgHeight = bmp1.Height;
                }

                // The row height follows the image. For example, an 80-pixel thumbnail makes the
                // row 80 pixels high.
                this.fxgProductList.Rows[e.Row].Height = imgHeight;

                Brush brush = new SolidBrush(Color.Black);
                // The text sits 20 pixels right of the image and about centred on it. For a 100×80
                // image, it is drawn at X+120, Y+35.
                e.Graphics.DrawString(e.Text, this.fxgProductList.Font, brush, e.Bounds.X + imgWidth + 20, e.Bounds.Y + (imgHeight / 2) - 5);

                brush = new SolidBrush(Color.Red);

                // Only the border is drawn by the grid. The image and text above replace the
                // normal cell content.
                e.DrawCell(DrawCellFlags.Border);

                //紐付けて見えない場所にストアUrl、プロダクトID製品名設定
                fxgProductList[e.Row, (int)grid_col.ProductId] = pro.ProductId;
                fxgProductList[e.Row, (int)grid_col.ProductName] = pro.ProductName;
                // The Click handler reads the store URL from this column, so it exists only for
                // rows that have been painted.
                fxgProductList[e.Row, (int)grid_col.StoreUrl] = pro.StoreUrl;

                // Marks the product-name cell as fully drawn. Other columns still use the grid's
                // default drawing.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 商品一覧 選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fxgProductList_MouseDown(object sender, MouseEventArgs e)
        {
            var row = this.fxgProductList.MouseRow;

            if (this.fxgProductList.MouseCol == (int)grid_col.StoreUrl)
            {
            }
        }

        /// <summary>
        /// フォームロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmNewbuy_Load(object sender, EventArgs e)
        {
            // With PRIME_ONLY set, only the Prime link stays. It moves to 12,19, where the Exceed
            // link normally sits.
            if (ApiSetting.PRIME_ONLY)
            {
                pKbn = ProductKbn.PRIME;
                //全部のプライスご契約の方は、エクシード、セット商品は非表示
                lnkExceed.Visible = false;
                lnkSet.Visible = false;
                lnkPrim.Location = new System.Drawing.Point(12, 19);
            }
            else
            {
                pKbn = ProductKbn.EXCEED;
            }

            // 初期化
            initFlexGrid();
            // データを設定する
            setFlexGrid(this.pKbn);

            lnkbtnColor(pKbn);
        }

        /// <summary>
        /// エクシードリンク選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkExceed_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Switching category skips initFlexGrid. setFlexGrid resets the row count and the
            // repaint rewrites each row.
            pKbn = ProductKbn.EXCEED;
            // データを設定する
            setFlexGrid(this.pKbn);

            lnkbtnColor(pKbn);
        }

        /// <summary>
        /// プリムリンク選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkPrim_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            pKbn = ProductKbn.PRIME;
            // データを設定する
            setFlexGrid(this.pKbn);

            lnkbtnColor(pKbn);
        }

        /// <summary>
        /// セット商品リンク選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkSet_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            pKbn = ProductKbn.SETPRDCT;
            // データを設定する
            setFlexGrid(this.pKbn);

            lnkbtnColor(pKbn);
        }

        /// <summary>
        /// リンク選択中は、色を変える
        /// </summary>
        /// <param name="lnkKbn"></param>
        private void lnkbtnColor(ProductKbn lnkKbn)
        {
            // The chosen category's link turns HotPink and the others turn Blue. Any other value
            // leaves the colours unchanged.
            switch (lnkKbn)
            {
                case ProductKbn.EXCEED:
                    lnkExceed.LinkColor = Color.HotPink;
                    lnkPrim.LinkColor = Color.Blue;
                    lnkSet.LinkColor = Color.Blue;
                    break;
                case ProductKbn.PRIME:
                    lnkExceed.LinkColor = Color.Blue;
                    lnkPrim.LinkColor = Color.HotPink;
                    lnkSet.LinkColor = Color.Blue;
                    break;
                case ProductKbn.SETPRDCT:
                    lnkExceed.LinkColor = Color.Blue;
                    lnkPrim.LinkColor = Color.Blue;
	                lnkSet.LinkColor = Color.HotPink;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Swaps in the highlighted store image when the pointer enters a cart cell. e.Row below 0
        /// means the pointer is outside the data rows.
        /// </summary>
        private void fxgProductList_MouseEnterCell(object sender, RowColEventArgs e)
        {
            if (storeEnterImage == null)
                storeEnterImage = DoImageReSize(Image.FromFile($@"{RegInfo.getInsatllPath()}res\storeEnter.png"), 0.9);

            if (e.Col == (int)grid_col.CartButton && e.Row >= 0)
            {
                // The ImageStore style centres the cell image over the column's background image.
                fxgProductList.SetCellStyle(e.Row, e.Col, this.fxgProductList.Styles["ImageStore"]);
                fxgProductList.SetCellImage(e.Row, e.Col, storeEnterImage);
            }
        }

        /// <summary>
        /// Puts the normal store image back on the cart cell the pointer leaves.
        /// </summary>
        private void fxgProductList_MouseLeaveCell(object sender, RowColEventArgs e)
        {
            if (storeLeaveImage == null)
                storeLeaveImage = DoImageReSize(Image.FromFile($@"{RegInfo.getInsatllPath()}res\store.png"), 0.9);

            if (e.Col == (int)grid_col.CartButton && e.Row >= 0)
            {
                fxgProductList.SetCellStyle(e.Row, e.Col, this.fxgProductList.Styles["ImageStore"]);
                fxgProductList.SetCellImage(e.Row, e.Col, storeLeaveImage);
            }
        }

        /// <summary>
        /// A click on a cart cell opens that row's StoreUrl through Process.Start, which hands the
        /// string to the shell.
        /// </summary>
        private void fxgProductList_Click(object sender, EventArgs e)
        {
            var row = this.fxgProductList.MouseRow;

            if (this.fxgProductList.MouseCol == (int)grid_col.CartButton && row >= 0)
            {
                System.Diagnostics.Process.Start(this.fxgProductList[row, (int)grid_col.StoreUrl].ToString());
            }
        }

        /// <summary>
        /// Gives the grid focus as soon as the pointer moves over it, without waiting for a click.
        /// </summary>
        private void fxgProductList_MouseMove_1(object sender, MouseEventArgs e)
        {
            if (!fxgProductList.Focused)
            {
                fxgProductList.Focus();
            }
        }
    }
}
