/*
 * Shows the image files of one chosen kind in a directory as 160x120 thumbnails, and opens a
 * double-clicked file in FormDisp. Four radio buttons pick the kind: Bayer .byr, .bmp, .jpg or
 * .ifz. Each of the three list builders clears the ListView and its ImageList together, then
 * refills them so that item N shows image N. The chosen kind is stored as a code from 1 to 4 in
 * the THUMBNAIL section of the ini file beside the executable; it is read when the form loads and
 * written back when it closes. Error messages come from a resource manager created in the Load
 * handler, so that manager must exist before any listing or opening runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ByrToBmp
{
	public class FormThumbnail : System.Windows.Forms.Form
	{
        /// <summary>
        /// Ini key and section that hold the kind code: 1 is byr, 2 is bmp, 3 is jpg and 4 is ifz.
        /// </summary>
        const string keyName = "DISPIMG";
        const string sectionName = "THUMBNAIL";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listByrImgView;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label Label_Path;
		private System.Windows.Forms.Button OKbtn;
		private System.Windows.Forms.GroupBox dispImgGroupBox;
        private System.Windows.Forms.RadioButton jpgFileRBtn;
        private System.Windows.Forms.RadioButton bmpFileRBtn;
        private System.Windows.Forms.RadioButton byrFileRBtn;
		/// <summary>
		/// Directory whose files are listed; it is fixed at construction and shown in Label_Path on
		/// load.
		/// </summary>
		private string dispImageDir;
		private RadioButton ifzFileRBtn;
		/// <summary>
		/// Source of the message strings for error boxes; it stays null until FormThumbnail_Load
		/// runs.
		/// </summary>
		private System.Resources.ResourceManager rm;

		public FormThumbnail(string dispDir)
		{
			InitializeComponent();
			dispImageDir = dispDir;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormThumbnail));
			this.listByrImgView = new System.Windows.Forms.ListView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.Label_Path = new System.Windows.Forms.Label();
			this.OKbtn = new System.Windows.Forms.Button();
			this.dispImgGroupBox = new System.Windows.Forms.GroupBox();
			this.ifzFileRBtn = new System.Windows.Forms.RadioButton();
			this.jpgFileRBtn = new System.Windows.Forms.RadioButton();
			this.bmpFileRBtn = new System.Windows.Forms.RadioButton();
			this.byrFileRBtn = new System.Windows.Forms.RadioButton();
			this.dispImgGroupBox.SuspendLayout();
			this.SuspendLayout();
			//
			// listByrImgView
			//
			this.listByrImgView.AccessibleDescription = null;
			this.listByrImgView.AccessibleName = null;
			resources.ApplyResources(this.listByrImgView, "listByrImgView");
			this.listByrImgView.BackColor = System.Drawing.SystemColors.Control;
			this.listByrImgView.BackgroundImage = null;
			this.listByrImgView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listByrImgView.Font = null;
			this.listByrImgView.LargeImageList = this.imageList;
			this.listByrImgView.Name = "listByrImgView";
			this.listByrImgView.UseCompatibleStateImageBehavior = false;
			this.listByrImgView.SelectedIndexChanged += new System.EventHandler(this.listByrImgView_SelectedIndexChanged);
			this.listByrImgView.DoubleClick += new System.EventHandler(this.listByrImgView_DoubleClick);
			//
			// imageList
			//
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList, "imageList");
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			//
			// Label_Path
			//
			this.Label_Path.AccessibleDescription = null;
			this.Label_Path.AccessibleName = null;
			resources.ApplyResources(this.Label_Path, "Label_Path");
			this.Label_Path.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.Label_Path.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Label_Path.Name = "Label_Path";
			//
			// OKbtn
			//
			this.OKbtn.AccessibleDescription = null;
			this.OKbtn.AccessibleName = null;
			resources.ApplyResources(this.OKbtn, "OKbtn");
			this.OKbtn.BackgroundImage = null;
			this.OKbtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKbtn.Font = null;
			this.OKbtn.Name = "OKbtn";
			this.OKbtn.Click += new System.EventHandler(this.OKbtn_Click);
			//
			// dispImgGroupBox
			//
			this.dispImgGroupBox.AccessibleDescription = null;
			this.dispImgGroupBox.AccessibleName = null;
			resources.ApplyResources(this.dispImgGroupBox, "dispImgGroupBox");
			this.dispImgGroupBox.BackgroundImage = null;
			this.dispImgGroupBox.Controls.Add(this.ifzFileRBtn);
			this.dispImgGroupBox.Controls.Add(this.jpgFileRBtn);
			this.dispImgGroupBox.Controls.Add(this.bmpFileRBtn);
			this.dispImgGroupBox.Controls.Add(this.byrFileRBtn);
			this.dispImgGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dispImgGroupBox.Font = null;
			this.dispImgGroupBox.Name = "dispImgGroupBox";
			this.dispImgGroupBox.TabStop = false;
			//
			// ifzFileRBtn
			//
			this.ifzFileRBtn.AccessibleDescription = null;
			this.ifzFileRBtn.AccessibleName = null;
			resources.ApplyResources(this.ifzFileRBtn, "ifzFileRBtn");
			this.ifzFileRBtn.BackgroundImage = null;
			this.ifzFileRBtn.Cursor = System.Windows.Forms.Cursors.Default;
			this.ifzFileRBtn.Font = null;
			this.ifzFileRBtn.Name = "ifzFileRBtn";
			this.ifzFileRBtn.CheckedChanged += new System.EventHandler(this.ifzFileRBtn_CheckedChanged);
			//
			// jpgFileRBtn
			//
			this.jpgFileRBtn.AccessibleDescription = null;
			this.jpgFileRBtn.AccessibleName = null;
			resources.ApplyResources(this.jpgFileRBtn, "jpgFileRBtn");
			this.jpgFileRBtn.BackgroundImage = null;
			this.jpgFileRBtn.Font = null;
			this.jpgFileRBtn.Name = "jpgFileRBtn";
			this.jpgFileRBtn.CheckedChanged += new System.EventHandler(this.jpgFileRBtn_CheckedChanged);
			//
			// bmpFileRBtn
			//
			this.bmpFileRBtn.AccessibleDescription = null;
			this.bmpFileRBtn.AccessibleName = null;
			resources.ApplyResources(this.bmpFileRBtn, "bmpFileRBtn");
			this.bmpFileRBtn.BackgroundImage = null;
			this.bmpFileRBtn.Font = null;
			this.bmpFileRBtn.Name = "bmpFileRBtn";
			this.bmpFileRBtn.CheckedChanged += new System.EventHandler(this.bmpFileRBtn_CheckedChanged);
			//
			// byrFileRBtn
			//
			this.byrFileRBtn.AccessibleDescription = null;
			this.byrFileRBtn.AccessibleName = null;
			resources.ApplyResources(this.byrFileRBtn, "byrFileRBtn");
			this.byrFileRBtn.BackgroundImage = null;
			this.byrFileRBtn.Checked = true;
			this.byrFileRBtn.Font = null;
			this.byrFileRBtn.Name = "byrFileRBtn";
			this.byrFileRBtn.TabStop = true;
			this.byrFileRBtn.CheckedChanged += new System.EventHandler(this.byrFileRBtn_CheckedChanged);
			//
			// FormThumbnail
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.dispImgGroupBox);
			this.Controls.Add(this.OKbtn);
			this.Controls.Add(this.Label_Path);
			this.Controls.Add(this.listByrImgView);
			this.Font = null;
			this.Icon = null;
			this.Name = "FormThumbnail";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormThumbnail_Load);
			this.Closed += new System.EventHandler(this.FormThumbnail_Closed);
			this.dispImgGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Scales the image by the smaller of the two axis ratios so it fits whole inside a white w
		/// by h bitmap, centred. For a 480x640 image into 160x120 the ratios are 0.333 and 0.1875,
		/// so the image is drawn 90x120 at an x offset of 35. The caller owns the returned bitmap.
		/// </summary>
		private System.Drawing.Image createThumbnail(System.Drawing.Image image, int w, int h)
		{
			System.Drawing.Bitmap thumb   = new System.Drawing.Bitmap(w, h);
			System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(thumb);
			graph.FillRectangle(System.Drawing.Brushes.White, 0, 0, w, h);

			float ratio_w = (float)w/image.Width;
			float ratio_h = (float)h/image.Height;
			float ratio = Math.Min(ratio_w, ratio_h);

			ratio_w = image.Width  * ratio;
			ratio_h  = image.Height * ratio;
			graph.DrawImage(image, (w-ratio_w)/2, (h-ratio_h)/2, ratio_w, ratio_h);
			graph.Dispose();

			return thumb;
		}

		private void FormThumbnail_Load(object sender, System.EventArgs e)
		{
            // Created first because the listing calls below, and any CheckedChanged handlers that
            // setCheckedDispImg sets off, show their errors through rm.
            rm = new System.Resources.ResourceManager("ByrToBmp.MessageResource", this.GetType().Assembly);

			Cursor preCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			Label_Path.Text = dispImageDir;	
			setCheckedDispImg();

			listByrImgView.SuspendLayout();
            // A code of 0, meaning no button is checked, lists nothing.
            switch (getCheckedDispImg())
            {
                case 1 : 
                    this.dispByrThumbnail();
                    break;
                case 2 :
                    this.dispImgThumbnail("*.bmp");
                    break;
                case 3 :
                    this.dispImgThumbnail("*.jpg");
                    break;
				case 4 :
					this.dispIfzThumbnail();
					break;
            }
			listByrImgView.ResumeLayout();

			Cursor.Current = preCursor;
		}

		private void listByrImgView_DoubleClick(object sender, System.EventArgs e)
		{
			int i;
			System.Drawing.Bitmap[] bmp;
			FormDisp formDisp;
			FiltLibIF.BayerMaster bayerm;

			bayerm = new FiltLibIF.BayerMaster();

			try
			{
				// SelectedItems[0] throws when nothing is selected; that case, like any decode or
				// display failure, lands in the catch and shows the open-error message.
				if (Path.GetExtension(listByrImgView.SelectedItems [0].Tag.ToString()).ToLower() == ".byr")
				{
					// Bayer data holds camno frames, and each camera index is converted to its own
					// bitmap so FormDisp receives one bitmap per camera.
					FiltLibIF.MakeByrData(listByrImgView.SelectedItems [0].Tag.ToString(), ref bayerm);
					bmp = new System.Drawing.Bitmap[bayerm.camno];
					for (i = 0; i < bayerm.camno; i++)
					{
						FiltLibIF.ByrtoBmp(bayerm, out bmp [i], i);
					}
				}
				else if (Path.GetExtension(listByrImgView.SelectedItems[0].Tag.ToString()).ToLower() == ".ifz")
				{
					FiltLibIF.MakeByrData(listByrImgView.SelectedItems[0].Tag.ToString(), ref bayerm);
					bmp = new System.Drawing.Bitmap[bayerm.camno];
					for (i = 0; i < bayerm.camno; i++)
					{
						FiltLibIF.ByrtoBmp(bayerm, out bmp[i], i);
					}
				}
				else
				{
					bmp = new System.Drawing.Bitmap[1];
					// The image is copied into a fresh Bitmap so the stream, and with it the file,
					// can be closed once the using blocks end.
					using (System.IO.FileStream fs = new System.IO.FileStream(listByrImgView.SelectedItems [0].Tag.ToString(), System.IO.FileMode.Open, System.IO.FileAccess.Read))
					using (System.Drawing.Image img = System.Drawing.Image.FromStream(fs))
						bmp [0] = new System.Drawing.Bitmap(img);
					// Set to 1 so FormDisp is built for the single bitmap in the array.
					bayerm.camno = 1;
				}

				formDisp = new FormDisp(bayerm.camno);
				formDisp.FileName = listByrImgView.SelectedItems [0].Tag.ToString();
				formDisp.DispBmpSet(bmp);  
				formDisp.DispBmp(0);
				formDisp.Activate();
				formDisp.ShowInTaskbar = false;
				formDisp.ShowDialog();
				// FormDisp disposes itself on close; the bitmaps it showed are freed here.
				foreach (System.Drawing.Bitmap b in bmp)
					b.Dispose();
			}
			catch
			{
				MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
				return;
			}
		}

		private void dispByrThumbnail()
		{
			listByrImgView.Items.Clear();
			imageList.Images.Clear();
 
			string[] fileList;

			try
			{
				// Each entry uses i as both its list position and its image index. One file that
				// fails to decode therefore aborts the rest through the outer catch and leaves the
				// list partly filled.
				fileList = Directory.GetFiles(dispImageDir, "*.byr");
				for (int i = 0; i < fileList.Length; ++i)
				{   
					System.Drawing.Bitmap tmpBmp = null;
					FiltLibIF.ImageFiletoBitmap(fileList[i], out tmpBmp, -1, -1, -1);
					imageList.Images.Add(createThumbnail(tmpBmp, 160, 120));
					listByrImgView.Items.Add(Path.GetFileName(fileList[i]), i);
					listByrImgView.Items[i].Tag = fileList[i];
					listByrImgView.Items[i].ImageIndex = i;
					tmpBmp.Dispose();
				}
			}
			catch
			{
				MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
				return;
			}
		}

		private void dispIfzThumbnail()
		{
			listByrImgView.Items.Clear();
			imageList.Images.Clear();

			string[] fileList;
			int itemCount = 0;

			try
			{
				fileList = Directory.GetFiles(dispImageDir, "*.ifz");
				for (int i = 0; i < fileList.Length; ++i)
				{
					System.Drawing.Bitmap tmpBmp = null;
					FiltLibIF.ImageFiletoBitmap(fileList[i], out tmpBmp, -1, -1, -1);
					// Files that yield no bitmap are skipped. itemCount, not i, tracks positions
					// so that list items and ImageList entries stay paired.
					if (tmpBmp != null)
					{
						imageList.Images.Add(createThumbnail(tmpBmp, 160, 120));
						listByrImgView.Items.Add(Path.GetFileName(fileList[i]), itemCount);
						listByrImgView.Items[itemCount].Tag = fileList[i];
						listByrImgView.Items[itemCount].ImageIndex = itemCount;
						tmpBmp.Dispose();
						itemCount++;
					}
				}
			}
			catch
			{
				MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
				return;
			}
		}

		private void dispImgThumbnail(string dispImgExt)
		{
			listByrImgView.Items.Clear();
			imageList.Images.Clear();
 
			string[] fileList;
 
			try
			{
				fileList = Directory.GetFiles(dispImageDir, dispImgExt);
				for (int i = 0; i < fileList.Length; ++i)
				{   
					System.Drawing.Bitmap tmpBmp;
					try
					{
						tmpBmp = new System.Drawing.Bitmap(fileList[i]);
					}
					catch
					{
						// An unreadable file is skipped, so i can run ahead of the item count from
						// here on.
						continue;
					}
					imageList.Images.Add(createThumbnail(tmpBmp, 160, 120));
					listByrImgView.Items.Add(Path.GetFileName(fileList[i]), i);
					// Items.Count - 1 is the item just added, which matches the image just added.
					// The i passed to Add is overwritten by the ImageIndex set below.
					listByrImgView.Items[listByrImgView.Items.Count - 1].Tag = fileList[i];
					listByrImgView.Items[listByrImgView.Items.Count - 1].ImageIndex = listByrImgView.Items.Count - 1;
					tmpBmp.Dispose();
				}
			}   
			catch
			{
                MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
				return;
			}
		}     

		private void byrFileRBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the newly checked button rebuilds the list. The button being unchecked raises
			// the same event and is ignored by this test.
			if (byrFileRBtn.Checked == true)
			{
				Cursor preCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				listByrImgView.SuspendLayout();

				dispByrThumbnail();

				listByrImgView.ResumeLayout();
				Cursor.Current = preCursor;
			}
		}

		private void bmpFileRBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bmpFileRBtn.Checked == true)
			{
				Cursor preCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				listByrImgView.SuspendLayout();

				dispImgThumbnail("*.bmp");

				listByrImgView.ResumeLayout();
				Cursor.Current = preCursor;
			}
		}

		private void jpgFileRBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			if (jpgFileRBtn.Checked == true)
			{
				Cursor preCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				listByrImgView.SuspendLayout();

				this.dispImgThumbnail("*.jpg");

				listByrImgView.ResumeLayout();
				Cursor.Current = preCursor;
			}
		}

		private void ifzFileRBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ifzFileRBtn.Checked == true)
			{
				Cursor preCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				listByrImgView.SuspendLayout();

				this.dispIfzThumbnail();

				listByrImgView.ResumeLayout();
				Cursor.Current = preCursor;
			}
		}

        private void FormThumbnail_Closed(object sender, System.EventArgs e)
        {
            ProfileMgr objProf = new ProfileMgr();
            // The ini path is the executable's folder plus FormMain.iniFileName, the same file
            // that setCheckedDispImg reads on load.
            string sPath = Path.GetDirectoryName( Application.ExecutablePath) + "\\" + FormMain.iniFileName;
            objProf.WritePrivateProfileString(sectionName, keyName, getCheckedDispImg().ToString(), sPath);
        }

        private void setCheckedDispImg()
        {
            int disp;
            ProfileMgr objProf = new ProfileMgr();

            string sPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + FormMain.iniFileName;
            // A missing key defaults to 1. A value outside 1 to 4 leaves the designer default,
            // byr, checked.
            disp = objProf.GetPrivateProfileInt(sectionName, keyName, 1, sPath);

            switch (disp)
            {
                case 1:
                    byrFileRBtn.Checked = true;
                    break;
                case 2:
                    bmpFileRBtn.Checked = true;
                    break;
                case 3:
                    jpgFileRBtn.Checked = true;
                    break;
                case 4:
                    ifzFileRBtn.Checked = true;
                    break;
            }
        }

        private int getCheckedDispImg()
        {
            int disp = 0;
            // Later checks override earlier ones, and 0 is returned when no button is checked.
            if (byrFileRBtn.Checked == true) disp = 1;
            if (bmpFileRBtn.Checked == true) disp = 2;
            if (jpgFileRBtn.Checked == true) disp = 3;
            if (ifzFileRBtn.Checked == true) disp = 4;
            return disp;
        }

        private void OKbtn_Click(object sender, System.EventArgs e)
		{

		}

		private void listByrImgView_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
	}
}
