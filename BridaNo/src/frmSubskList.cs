/*
 * Shows one product kind's subscription list in an owner-drawn grid and sends the chosen license
 * ids to the list's cart URL through PostOpenBrowser.Cart. Load runs initFlexGrid and then
 * setDspData, which sets the labels, fills the grid from the data store's entry for pKbn in
 * setFlexGrid, and enables the bulk button. Grid row i always stands for subsk_detail[i], so the
 * paint handler looks items up by row index and copies their fields into the data columns. The
 * click, hover and edit handlers read those columns back. The shared flag bKaiyakuFukaHit, set
 * while filling, blocks single-row cart actions for the whole list.
 */
using C1.Win.C1FlexGrid;
using Internet;
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BridaNo.Classes;
using BridaNo.XmlClasses;

namespace BridaNo
{
    public partial class frmSubskList : frmTemplate
    {

        /// <summary>
        /// True when any item in the current list has NotCancelFlg 1. While it is true, no row gets
        /// a cart image, and the click, enter and leave handlers all return early, so one such row
        /// turns off single-row cart actions for every row.
        /// </summary>
        private bool bKaiyakuFukaHit = false;

        /// <summary>
        /// Resized hover images, loaded on the first MouseEnterCell or MouseLeaveCell and reused
        /// for every later event.
        /// </summary>
        private Image cartEnterImage = null;
        private Image cartLeaveImage = null;

        /// <summary>
        /// The int value (EXCEED 0, PRIME 1) is passed to GetSubskInfo to choose which subscription
        /// list is shown and sent to the cart.
        /// </summary>
        public enum ProductKbn
        {
            EXCEED,
            PRIME
        }

        /// <summary>
        /// Read during Load to pick the label text, the data list and the bulk-button rule. If it
        /// is never set, it keeps the default EXCEED.
        /// </summary>
        public ProductKbn pKbn
        {
            get;
            set;
        }

        /// <summary>
        /// Column indexes start at 1, so this code never uses column 0, and the members count up
        /// from there (ProductName 2, CartButton 3, … LicenseId 11). The columns after CartButton
        /// hold per-row values that the handlers read back instead of going to the data store.
        /// </summary>
        private enum grid_col
        {
            ChkBox = 1,
            ProductName,
            CartButton,
            ProductId,
            CartUrl,
            ContractFlg,
            IdentificationNo,
            SubscriptionExpiredDate,
            NotCancelFlg,
            NotUpdateFlg,
            LicenseId,
        };

        public frmSubskList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears all cell data first, then applies the layout. It is called on Load and again by
        /// the refresh link before setFlexGrid refills the rows.
        /// </summary>
        private void initFlexGrid()
        {
            //FlexGrid初期化開始
            initGridData();
            //FlexGridの基本設定
            fxgSubList.Rows.Fixed = 0;
            fxgSubList.SelectionMode = SelectionModeEnum.ListBox;
            // OwnerDraw is what routes painting through fxgSubList_OwnerDrawCell, which draws the
            // product column by hand.
            fxgSubList.DrawMode = DrawModeEnum.OwnerDraw;
            fxgSubList.Styles.Normal.Border.Direction = BorderDirEnum.Horizontal;
            fxgSubList.ScrollBars = ScrollBars.None;
            fxgSubList.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;


            //エクシードバージョン用にセル幅変更
            fxgSubList.Cols[(int)grid_col.ChkBox].Width = 20;
            fxgSubList.Cols[(int)grid_col.ProductName].Width = 460;
            fxgSubList.Cols[(int)grid_col.CartButton].Width = 105;

            fxgSubList.Styles.Highlight.BackColor = System.Drawing.Color.White;

            //カーソルの設定(色だけ変更してる)
            fxgSubList.FocusRect = FocusRectEnum.Solid;
            fxgSubList.Styles.Focus.Border.Color = System.Drawing.SystemColors.Highlight;
            fxgSubList.Styles.Focus.Border.Direction = BorderDirEnum.Both;
            fxgSubList.Styles.Focus.Border.Style = BorderStyleEnum.Double;
            fxgSubList.Styles.Focus.Border.Width = 2;

            //画像を表示するスタイルを作成
            fxgSubList.Styles.Add("ImageCart");
            // ImageCart is the style the hover handlers assign so that the swapped cart image sits
            // centered in its cell.
            fxgSubList.Styles["ImageCart"].ImageAlign = ImageAlignEnum.CenterCenter;

            //FlexGrid初期化終了
        }

        /// <summary>
        /// 配列をからっぽに
        /// </summary>
        private void initGridData()
        {
            // Uses the current size: the designer's grid on first load, or the previous list's row
            // count on refresh, before setFlexGrid resizes the grid.
            int rows = fxgSubList.Rows.Count;
            int cols = fxgSubList.Cols.Count;

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // アイテムを nullにする
                    fxgSubList.SetData(row, col, DBNull.Value, false);
                }
            }
        }

        private void frmSubskList_Load(object sender, EventArgs e)
        {
            // The grid must be set up before setDspData fills it, because setFlexGrid relies on
            // the styles and sizes set here.
            initFlexGrid();
            setDspData();
        }

        #region 表示設定

        public void setLblProduct()
        {

            switch (this.pKbn) {
                case ProductKbn.EXCEED:
                    lblProductKbn.Text = "（エクシード）";
                    break;
                case ProductKbn.PRIME:
                    lblProductKbn.Text = "（プライム）";
                    break;
                // Any other value leaves the label text as it was.
                default:
                    break;
            }

        }

        public void setDspData()
        {

            lblExpireEx1.Text = XmlDataStore.GetInstanse().all_data.basic.ExpirationInfo.SubscriptionExpire.ExpiredDate;

            setLblProduct();
            setFlexGrid();

            // For EXCEED, the bulk button is enabled only when at least one item has NotUpdateFlg
            // 0. For PRIME it is always enabled.
            c1BtnSelectCart.Enabled = pKbn == ProductKbn.EXCEED ? IsEnableSelectCart() : true;

            SetbtnColor(c1BtnSelectCart);

        }

        private void setFlexGrid()
        {
            //通信クラス生成
            Internet.InternetManger im = Internet.InternetManger.GetInstance();

            int subsk_no = 0;

            //フレックスの行数をサブスクの数に設定

            SubscriptionInfo subsk_info = XmlDataStore.GetInstanse().all_data.Subsk.GetSubskInfo((int)pKbn);

            // With Rows.Fixed at 0, row i maps directly to subsk_detail[i]. OwnerDrawCell depends
            // on this mapping.
            fxgSubList.Rows.Count = subsk_info.subsk_detail.Count;

            // ChkBox is Boolean-typed and shows a checkbox. ChkBox2 is Object-typed, and with an
            // empty string it shows no checkbox.
            fxgSubList.Styles.Add("ChkBox");
            fxgSubList.Styles["ChkBox"].DataType = typeof(System.Boolean);
            fxgSubList.Styles["ChkBox"].ImageAlign = ImageAlignEnum.CenterCenter;


            fxgSubList.Styles.Add("ChkBox2");
            fxgSubList.Styles["ChkBox2"].DataType = typeof(System.Object);
            fxgSubList.Styles["ChkBox2"].ImageAlign = ImageAlignEnum.CenterCenter;

            // Computed before the loop because the loop uses it to decide which rows get the cart
            // image.
            if (subsk_info.subsk_detail.Exists(obj => obj.NotCancelFlg == 1))
            {
                bKaiyakuFukaHit = true;
            }
            else
            {
                bKaiyakuFukaHit = false;
            }

            foreach (var subsk in subsk_info.subsk_detail)
            {

                // ソフト名はタイトルのとこに画像なので
                fxgSubList[subsk_no, (int)grid_col.ProductName] = subsk.ProductName;
                fxgSubList[subsk_no, (int)grid_col.IdentificationNo] = subsk.IdentificationNo;
                fxgSubList[subsk_no, (int)grid_col.SubscriptionExpiredDate] = subsk.SubscriptionExpiredDate;
                fxgSubList[subsk_no, (int)grid_col.NotCancelFlg] = subsk.NotCancelFlg;

                fxgSubList[subsk_no, (int)grid_col.NotUpdateFlg] = subsk.NotUpdateFlg;
                fxgSubList[subsk_no, (int)grid_col.LicenseId] = subsk.LicenseId;

                // Removes any cart image left from an earlier fill, so rows that no longer qualify
                // after a refresh show no cart.
                CellRange cellrange = fxgSubList.GetCellRange(subsk_no, (int)grid_col.CartButton, subsk_no, (int)grid_col.CartButton);

                //画像の情報をクリア
                cellrange.StyleNew.BackgroundImage = null;

                fxgSubList.SetCellImage(subsk_no, (int)grid_col.CartButton, null);

                //チェックボックス表示
                cellrange = fxgSubList.GetCellRange(subsk_no, (int)grid_col.ChkBox, subsk_no, (int)grid_col.ChkBox);
                cellrange.Style = fxgSubList.Styles["ChkBox2"];
                // Every row starts with an empty string. This shows no checkbox and fails the
                // Boolean type check in c1BtnSelectCart_Click, so the row is left out of bulk
                // sends.
                fxgSubList[subsk_no, (int)grid_col.ChkBox] = "";

                //契約中かつ解約手続き未登録の場合、画像を表示
                if (subsk.NotUpdateFlg == 0)
                {
                    // Example: an item with NotUpdateFlg 0 and NotCancelFlg 0, in a list where
                    // another item has NotCancelFlg 1, gets no cart image but is still checked
                    // below.
                    if (subsk.NotCancelFlg == 0 && !bKaiyakuFukaHit)
                    {
                        cellrange = fxgSubList.GetCellRange(subsk_no, (int)grid_col.CartButton, subsk_no, (int)grid_col.CartButton);

                        // Loaded from the res folder under the install path and scaled to 90%
                        // before use as the cell background.
                        Image image = Image.FromFile(RegInfo.getInsatllPath() + "res\\cart.png");

                        //imageの長さを幅の90％に設定
                        image = DoImageReSize(image, 0.9);

                        cellrange.StyleNew.BackgroundImage = image;

                        //セルの表示位置を中央に
                        cellrange.Style.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
                        cellrange.Style.TextAlign = TextAlignEnum.CenterCenter;

                    }

                    //契約中サブスクのチェック有無
                    cellrange = fxgSubList.GetCellRange(subsk_no, (int)grid_col.ChkBox, subsk_no, (int)grid_col.ChkBox);
                    // Only items with NotUpdateFlg 0 get a real, checked checkbox. Items with
                    // other values keep the empty, checkbox-less cell.
                    cellrange.Style = fxgSubList.Styles["ChkBox"];
                    fxgSubList[subsk_no, (int)grid_col.ChkBox] = true;

                }
                subsk_no++;


            }
            fxgSubList.Refresh();
        }

        #endregion 表示設定

        /// <summary>
        /// Draws only the ProductName column by hand; the other columns keep their default drawing.
        /// The item comes from the store by e.Row, and its fields are then written into the data
        /// columns. ProductId, ContractFlg and CartUrl are filled only here, so they stay empty
        /// until a row has been painted.
        /// </summary>
        private void fxgSubList_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            //通信クラス
            Internet.InternetManger im = Internet.InternetManger.GetInstance();

            //画像の長さ・横を予め確保しておく
            int img_x = 10, img_y = 64;

            //製品情報欄なら
            if (e.Col == (int)grid_col.ProductName)
            {
                SubscriptionItem obj = XmlDataStore.GetInstanse().all_data.Subsk.GetSubskInfo((int)pKbn).subsk_detail[e.Row];

                if (obj == null)
                {
                    e.Handled = true;
                    return;
                }

                Bitmap Buf = null;

                // No image is fetched when ThumbnailUrl equals ApiSetting.ImgUrl(), so the default
                // sizes apply.
                if (obj.ThumbnailUrl != ApiSetting.ImgUrl())
                {
                    Buf = im.GetWebImage(obj.ThumbnailUrl);
                }


                //製品画像を表示
                if (Buf != null)
                {
                    //セルに画像を表示
                    e.Graphics.DrawImage(Buf, e.Bounds.X, e.Bounds.Y);

                    img_x = Buf.Width;
                    img_y = Buf.Height;
                }

                //行の長さを画像に合わせて調整
                fxgSubList.Rows[e.Row].Height = img_y;

                //文字描画
                Brush b = new SolidBrush(Color.Black);

                e.Graphics.DrawString(e.Text, fxgSubList.Font, b, e.Bounds.X + img_x + 20, e.Bounds.Y + (img_y / 2) - 5);

                string kaiyakuComment = "";

                // NotUpdateFlg 2 chooses one note. NotUpdateFlg 0 together with NotCancelFlg 1
                // chooses the other. Every other combination leaves the note empty.
                if (obj.NotUpdateFlg == 2)
                {
                    kaiyakuComment = "解約届済";
                }
                else if (obj.NotUpdateFlg == 0 && obj.NotCancelFlg == 1)
                {
                    kaiyakuComment = "解約不可期間";
                }

                //契約中の文字は青色で表示
                if (obj.ContractFlg == 1)
                {
                    // The same two conditions turn a contracted row's status red; otherwise it is
                    // blue. Rows without a contract are always red.
                    if (obj.NotUpdateFlg == 2 || (obj.NotUpdateFlg == 0 && obj.NotCancelFlg == 1))
                    {
                        b = new SolidBrush(Color.Red);
                    }
                    else
                    {
                        b = new SolidBrush(Color.Blue);
                    }
                    e.Graphics.DrawString("No." + obj.IdentificationNo + " 契約中　契約期限：" + obj.SubscriptionExpiredDate + " " + kaiyakuComment, fxgSubList.Font, b, e.Bounds.X + img_x + 20, e.Bounds.Y + (img_y - fxgSubList.Font.Size) - 5);
                }
                else
                {
                    b = new SolidBrush(Color.Red);
                    e.Graphics.DrawString("No." + obj.IdentificationNo + " 未契約", fxgSubList.Font, b, e.Bounds.X + img_x + 20, e.Bounds.Y + (img_y - fxgSubList.Font.Size) - 5);
                }

                // Only the border is drawn by the grid, since the content was painted above.
                // Setting e.Handled then stops the default content drawing.
                e.DrawCell(DrawCellFlags.Border);

                fxgSubList[e.Row, (int)grid_col.ProductId] = obj.ProductId;
                fxgSubList[e.Row, (int)grid_col.ProductName] = obj.ProductName;
                fxgSubList[e.Row, (int)grid_col.ContractFlg] = obj.ContractFlg;
                fxgSubList[e.Row, (int)grid_col.CartUrl] = obj.CartUrl;
                fxgSubList[e.Row, (int)grid_col.IdentificationNo] = obj.IdentificationNo;
                fxgSubList[e.Row, (int)grid_col.SubscriptionExpiredDate] = obj.SubscriptionExpiredDate;
                fxgSubList[e.Row, (int)grid_col.NotCancelFlg] = obj.NotCancelFlg;
                fxgSubList[e.Row, (int)grid_col.NotUpdateFlg] = obj.NotUpdateFlg;
                fxgSubList[e.Row, (int)grid_col.LicenseId] = obj.LicenseId;

                e.Handled = true;
            }
        }

        /// <summary>
        /// FlexGridのクリック制御(画像を貼ってる欄でクリックされていたらカートへ送信)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fxgSubList_Click(object sender, EventArgs e)
        {
            //クリックされたのがサブスク情報ならカートへ送信
            int row = fxgSubList.MouseRow;

            if (fxgSubList.MouseCol == (int)grid_col.CartButton && row >= 0)
            {
                // These three guards repeat the cart-image condition in setFlexGrid, so only rows
                // that show a cart respond to the click.
                if (int.Parse(fxgSubList[row, (int)grid_col.NotUpdateFlg].ToString()) != 0)
                    return;

                if (int.Parse(fxgSubList[row, (int)grid_col.NotCancelFlg].ToString()) != 0)
                    return;

                if (bKaiyakuFukaHit == true)
                    return;

                //カートボタンをクリックしたとき
                try
                {
                    PostOpenBrowser pb = new PostOpenBrowser();
                    MenuLauncher all_data = XmlDataStore.GetInstanse().all_data;
                    // Sends the list's SelectCartUrl with a single LicenseId. The bulk button uses
                    // the same call with comma-joined ids.
                    pb.Cart(all_data.Subsk.GetSubskInfo((int)pKbn).SelectCartUrl, 0, fxgSubList[row, (int)grid_col.LicenseId].ToString());
                }
                catch (Exception)
                {
                    // Any exception from the store or from Cart is reported as this session
                    // message.
                    MessageBox.Show("メニューランチャーをログアウトし、再度ログインしてください。", "セッション切れ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private void fxgSubList_MouseEnterCell(object sender, RowColEventArgs e)
        {
            //指定サイズに縮小
            if (cartEnterImage == null)
                cartEnterImage = DoImageReSize(Image.FromFile(RegInfo.getInsatllPath() + "res\\cartEnter.png"), 0.9);

            // Uses the same guards as the click handler, so only cells that show a cart switch to
            // the hover image.
            if (e.Col == (int)grid_col.CartButton && e.Row >= 0)
            {
                if (int.Parse(fxgSubList[e.Row, (int)grid_col.NotUpdateFlg].ToString()) != 0)
                    return;

                if (int.Parse(fxgSubList[e.Row, (int)grid_col.NotCancelFlg].ToString()) != 0)
                    return;

                if (bKaiyakuFukaHit == true)
                    return;

                // Switches the cell to the ImageCart style and sets the enter image as the cell
                // image.
                fxgSubList.SetCellStyle(e.Row, e.Col, fxgSubList.Styles["ImageCart"]);
                fxgSubList.SetCellImage(e.Row, e.Col, cartEnterImage);
            }
        }

        private void fxgSubList_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void fxgSubList_MouseLeaveCell(object sender, RowColEventArgs e)
        {
            // Puts back the normal cart.png image, scaled to 90%, when the pointer leaves a cart
            // cell that qualifies.
            if (cartLeaveImage == null)
                cartLeaveImage = DoImageReSize(Image.FromFile(RegInfo.getInsatllPath() + "res\\cart.png"), 0.9);

            if (e.Col == (int)grid_col.CartButton && e.Row >= 0)
            {
                if (int.Parse(fxgSubList[e.Row, (int)grid_col.NotUpdateFlg].ToString()) != 0)
                    return;

                if (int.Parse(fxgSubList[e.Row, (int)grid_col.NotCancelFlg].ToString()) != 0)
                    return;

                if (bKaiyakuFukaHit == true)
                    return;

                fxgSubList.SetCellStyle(e.Row, e.Col, fxgSubList.Styles["ImageCart"]);
                fxgSubList.SetCellImage(e.Row, e.Col, cartLeaveImage);
            }
        }

        private void c1BtnSelectCart_Click(object sender, EventArgs e)
        {
            StringBuilder caBuilder = new StringBuilder();
            bool isFirst = true;

            foreach (C1.Win.C1FlexGrid.Row row in this.fxgSubList.Rows)
            {
                // A row counts only when its ChkBox cell holds a Boolean true. Rows with the
                // empty-string cell fail the type check.
                if (this.fxgSubList[row.Index, (int)grid_col.ChkBox].GetType() == typeof(System.Boolean) &&
                    (bool)this.fxgSubList[row.Index, (int)grid_col.ChkBox])
                {
                    //同時にカートに送るが最後にコンマは付けない
                    if (!isFirst)
                    {
                        caBuilder.Append(",");
                    }
                    else
                    {
                        isFirst = false;
                    }
                    // Ids are joined with commas and no trailing comma. For example, checked rows
                    // with ids A and B give "A,B".
                    caBuilder.Append(this.fxgSubList[row.Index, (int)grid_col.LicenseId]);
                }
            }
            // If no row is checked, nothing is sent and no message is shown.
            if (caBuilder.ToString() != "")
            {
                //カートボタンをクリックしたとき
                try
                {
                    PostOpenBrowser pb = new PostOpenBrowser();
                    MenuLauncher all_data = XmlDataStore.GetInstanse().all_data;
                    pb.Cart(all_data.Subsk.GetSubskInfo((int)pKbn).SelectCartUrl, 0, caBuilder.ToString());
                }
                catch (Exception)
                {
                    MessageBox.Show("メニューランチャーをログアウトし、再度ログインしてください。", "セッション切れ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private void lnkUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reloads the store and then clears and refills the grid. The product label and the
            // bulk button state are not re-evaluated here, unlike in setDspData.
            XmlDataStore.GetInstanse().loadData();
            this.initFlexGrid();
            this.setFlexGrid();
        }


        private void fxgSubList_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Rows with NotCancelFlg 1 cannot toggle their checkbox. A row with NotUpdateFlg 0 and
            // NotCancelFlg 1 starts checked and stays checked, so it is always included in a bulk
            // send.
            if (int.Parse(this.fxgSubList[e.Row, (int)grid_col.NotCancelFlg].ToString()) == 1)
            {
                if (e.Col.Equals((int)grid_col.ChkBox))
                {
                    e.Cancel = true;
                }
            }
        }

        private bool IsEnableSelectCart()
        {
            SubscriptionInfo subscriptionInfo = XmlDataStore.GetInstanse().all_data.Subsk.GetSubskInfo((int)pKbn);

            // Stays false when the info or its detail list is null. Otherwise it is true if any
            // item has NotUpdateFlg 0.
            bool isEnable = false;
            if (subscriptionInfo != null && subscriptionInfo.subsk_detail != null)
            {
                isEnable = subscriptionInfo.subsk_detail.Exists(obj => obj.NotUpdateFlg == 0);
            }
            return isEnable;

        }

        private void fxgSubList_MouseMove(object sender, MouseEventArgs e)
        {
            // Gives the grid focus whenever the pointer moves over it while it is not focused.
            if (!this.fxgSubList.Focused)
                fxgSubList.Focus();
            return;
        }
    }
}
