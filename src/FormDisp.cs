/*
 * Shows one bitmap or a series of bitmaps in a picture box, with back and next buttons to step
 * through them and a button that saves the image on screen. The caller passes the image count to
 * the constructor, hands over the images with DispBmpSet (or a single one with DispBmpFile), and
 * sets FileName, which seeds the save dialog. It may also turn saving off with
 * saveFilebtnEnableChg. imgDispNo is the index shared by the navigation and save handlers, and the
 * form disposes itself once it is closed.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Resources;

namespace ByrToBmp
{
	/// <summary>
	/// FormDisp の概要の説明です。
	/// </summary>
	public class FormDisp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button chgImgBackbtn;
		private System.Windows.Forms.Button chgImgNextbtn;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Image count given at construction. It decides when Next turns off and whether saved file
        /// names get an index suffix.
        /// </summary>
        private int imgNum;
        /// <summary>
        /// Zero-based index of the image on screen. Only the back and next handlers change it, and
        /// the save handler reads it.
        /// </summary>
        private int imgDispNo;
        private string fileName;
        private ResourceManager rm;
        /// <summary>
        /// Array filled by DispBmpSet. Its slots refer to the caller's Bitmap objects rather than
        /// copies of them.
        /// </summary>
        private System.Drawing.Bitmap[] dispBmp;
        public string FileName
        {
            set{
                fileName = value;
            }
        }
        private System.Windows.Forms.Button saveFilebtn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;

		public FormDisp(int dispImgNum)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

            // Display starts on image 0, so Back starts disabled. With fewer than two images Next
            // is disabled as well, e.g. imgNum 1 leaves both buttons off.
            imgNum = dispImgNum;
            imgDispNo = 0;
            chgImgBackbtn.Enabled = false;
            if(imgNum < 2){
                chgImgNextbtn.Enabled = false;
            }
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDisp));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chgImgBackbtn = new System.Windows.Forms.Button();
            this.chgImgNextbtn = new System.Windows.Forms.Button();
            this.saveFilebtn = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chgImgBackbtn
            // 
            this.chgImgBackbtn.AccessibleDescription = null;
            this.chgImgBackbtn.AccessibleName = null;
            resources.ApplyResources(this.chgImgBackbtn, "chgImgBackbtn");
            this.chgImgBackbtn.BackgroundImage = null;
            this.chgImgBackbtn.Font = null;
            this.chgImgBackbtn.Name = "chgImgBackbtn";
            this.chgImgBackbtn.Click += new System.EventHandler(this.chgImgBackbtn_Click);
            // 
            // chgImgNextbtn
            // 
            this.chgImgNextbtn.AccessibleDescription = null;
            this.chgImgNextbtn.AccessibleName = null;
            resources.ApplyResources(this.chgImgNextbtn, "chgImgNextbtn");
            this.chgImgNextbtn.BackgroundImage = null;
            this.chgImgNextbtn.Font = null;
            this.chgImgNextbtn.Name = "chgImgNextbtn";
            this.chgImgNextbtn.Click += new System.EventHandler(this.chgImgNextbtn_Click);
            // 
            // saveFilebtn
            // 
            this.saveFilebtn.AccessibleDescription = null;
            this.saveFilebtn.AccessibleName = null;
            resources.ApplyResources(this.saveFilebtn, "saveFilebtn");
            this.saveFilebtn.BackgroundImage = null;
            this.saveFilebtn.Font = null;
            this.saveFilebtn.Name = "saveFilebtn";
            this.saveFilebtn.Click += new System.EventHandler(this.saveFilebtn_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // FormDisp
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.saveFilebtn);
            this.Controls.Add(this.chgImgNextbtn);
            this.Controls.Add(this.chgImgBackbtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Font = null;
            this.Icon = null;
            this.Name = "FormDisp";
            this.Load += new System.EventHandler(this.FormDisp_Load);
            this.Closed += new System.EventHandler(this.FormDisp_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        /// <summary>
        /// ビットマップファイル表示
        /// </summary>
        /// <param name="bmp">表示対象ビットマップ</param>
        public void DispBmpFile(System.Drawing.Bitmap bmp){
           
            // Shows one bitmap directly, without touching dispBmp, imgDispNo, the label or the
            // buttons.
            pictureBox1.Image = bmp;
            pictureBox1.Refresh();
        }

        /// <summary>
        /// ビットマップセットを入力
        /// </summary>
        /// <param name="bmp">表示対象ビットマップ</param>
        public void DispBmpSet(System.Drawing.Bitmap[] bmp)
        {
            // Copying into a new array keeps later changes to the caller's array slots from
            // affecting navigation, while the Bitmap objects themselves are shared.
            dispBmp = new System.Drawing.Bitmap[bmp.Length];
            bmp.CopyTo(dispBmp, 0);
        }


        /// <summary>
        /// ビットマップファイル表示
        /// </summary>
        /// <param name="no">表示対象画像No</param>
        public void DispBmp(int no)
        {
            // no must be a valid index into the array set by DispBmpSet, so DispBmpSet has to be
            // called before this.
            pictureBox1.Image = dispBmp[no];
            pictureBox1.Refresh();
        }

        /// <summary>
        /// バックボタン表示更新
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void chgImgBackbtn_Click(object sender, System.EventArgs e)
        {
            // Steps back one image and shows its zero-based index, e.g. No.0 for the first image.
            // Next is enabled again because an image now follows, and Back turns off on reaching
            // index 0.
            imgDispNo--;
            label1.Text = "No." + imgDispNo.ToString();

            pictureBox1.Image = dispBmp[imgDispNo];
            pictureBox1.Refresh();
            chgImgNextbtn.Enabled = true;
            if (imgDispNo == 0)
            {
                chgImgBackbtn.Enabled = false;
            }
        }

        /// <summary>
        /// ネクストボタン表示更新
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void chgImgNextbtn_Click(object sender, System.EventArgs e)
        {

            // Steps forward and enables Back again. Next turns off at the last index, e.g. with
            // imgNum 3 it turns off after the move from index 1 to index 2.
            imgDispNo++;
            label1.Text = "No." + imgDispNo.ToString();

            pictureBox1.Image = dispBmp[imgDispNo];
            pictureBox1.Refresh();
            chgImgBackbtn.Enabled = true;

            if (imgDispNo >= imgNum - 1)
            {
                chgImgNextbtn.Enabled = false;
            }
        }

        /// <summary>
        /// FormDisp load
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void FormDisp_Load(object sender, System.EventArgs e)
        {
            // The save error text comes from this resource table, and rm exists only after Load
            // has run.
            rm = new ResourceManager("ByrToBmp.MessageResource", this.GetType().Assembly);
        }

        /// <summary>
        /// saveFilebtn 表示画像保存
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void saveFilebtn_Click(object sender, System.EventArgs e)
        {
            //ファイル名決定
            saveFileDialog.InitialDirectory =
                    Path.GetDirectoryName(fileName);
            // With several images the suggested name carries the index, e.g. fileName img.raw
            // shown at index 2 gives img_2. A single image keeps the bare name img.
            if (imgNum > 1)
            {
                saveFileDialog.FileName =
                    Path.GetFileNameWithoutExtension(fileName) + "_" + imgDispNo.ToString();
            }
            else
            {
                saveFileDialog.FileName =
                    Path.GetFileNameWithoutExtension(fileName);
            }
            saveFileDialog.FilterIndex = 0;//BMP
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //拡張子
                    string extname =
                        Path.GetExtension(saveFileDialog.FileName).ToLower();
                    // The format follows the lowercased extension the user typed. .jpg gives JPEG
                    // and .tif gives TIFF, while any other extension, including .jpeg or .tiff,
                    // stays BMP.
                    ImageFormat imageformat = ImageFormat.Bmp;
                    if (extname == ".bmp")
                    {
                        imageformat = ImageFormat.Bmp;
                    }
                    if (extname == ".jpg")
                    {
                        imageformat = ImageFormat.Jpeg;
                    }
                    if (extname == ".tif")
                    {
                        imageformat = ImageFormat.Tiff;
                    }

                    // The shown image is drawn onto a new bitmap of the same size, and that copy
                    // is what gets saved. The copy and its Graphics are both disposed once the
                    // save returns.
                    using (Bitmap wSaveImg =
                            new Bitmap(dispBmp[imgDispNo].Width, dispBmp[imgDispNo].Height))
                    {
                        using (System.Drawing.Graphics g =
                                System.Drawing.Graphics.FromImage(wSaveImg))
                        {
                            g.DrawImage(dispBmp[imgDispNo], 0, 0);
                            FiltLibIF.savepicture(wSaveImg, saveFileDialog.FileName, imageformat);
                        }
                    }

                }
                catch (Exception er)
                {
                    // A failure in choosing the format, copying or saving shows the resource
                    // message followed by the full exception text, and the form stays open.
                    MessageBox.Show(rm.GetString("ErrMsg_FileSave") + er.ToString());
                }
            }
        }

        /// <summary>
        /// saveFilebtnの有効・無効設定
        /// </summary>
        /// <param name="enable">有効/無効</param>
        public void saveFilebtnEnableChg(bool enable)
        {
            // Switches only the save button; navigation is not affected.
            saveFilebtn.Enabled = enable;
        }
        private void FormDisp_Closed(object sender, System.EventArgs e)
        {
            // The form frees itself once it is closed, so a closed instance cannot be shown again.
            Dispose();	
        }

	}
}
