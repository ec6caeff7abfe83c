using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ByrToBmp
{
	/// <summary>
	/// Converts .byr/.ifz files into images with a progress bar. Each time it is shown it converts
	/// the list that SetChangeFile gave it last, then closes itself.
	/// </summary>
	public class FormProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label fileNameLbl;
		private System.ComponentModel.Container components = null;
		private string[] changeFile = new string[0];

		/// <summary>
		/// True shows ErrMsg_ImageOpen for a file that can't be converted; false passes over it
		/// without a word (the batch run).
		/// </summary>
		public bool ErrOutPut = true;
		/// <summary>
		/// "jpg" saves JPEG, "tif" TIFF, and any other value BMP.
		/// </summary>
		public string ImgFormat = "bmp";
		/// <summary>
		/// The folder the images are saved in; when empty, each is saved beside its source file.
		/// </summary>
		public string OutPutFolder = "";

		public FormProgress()
		{
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProgress));
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.fileNameLbl = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// fileNameLbl
			// 
			resources.ApplyResources(this.fileNameLbl, "fileNameLbl");
			this.fileNameLbl.Name = "fileNameLbl";
			// 
			// FormProgress
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fileNameLbl);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProgress";
			this.ShowInTaskbar = false;
			this.VisibleChanged += new System.EventHandler(this.FormProgress_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion

		public void SetChangeFile(string[] fileName)
		{
			changeFile = fileName;
		}

		public void SetChangeFile(FileInfo[] fInfo)
		{
			changeFile = new string[fInfo.Length];
			for(int cnt = 0; cnt < fInfo.Length; cnt++)
				changeFile[cnt] = fInfo[cnt].FullName;
		}

		private void FormProgress_VisibleChanged(object sender, System.EventArgs e)
		{
			// The conversion starts once the dialog is on screen, each time it is shown.
			if( Visible )
				BeginInvoke(new MethodInvoker(ChangeImage));
		}

		private void ChangeImage()
		{
			ImageFormat format = ImageFormat.Bmp;
			string ext = "bmp";

			if( ImgFormat == "jpg" )
			{
				format = ImageFormat.Jpeg;
				ext = "jpg";
			}
			else if( ImgFormat == "tif" )
			{
				format = ImageFormat.Tiff;
				ext = "tif";
			}

			progressBar.Maximum = changeFile.Length;
			progressBar.Value = 0;
			for(int cnt = 0; cnt < changeFile.Length; cnt++)
			{
				fileNameLbl.Text = changeFile[cnt];
				Refresh();

				if( !ChangeFile(changeFile[cnt], format, ext) && ErrOutPut )
					MessageBox.Show(MessageResource.ErrMsg_ImageOpen + "\n" + changeFile[cnt]);

				progressBar.Value = cnt + 1;
			}
			Close();
		}

		/// <summary>
		/// Saves every image of one raw file as name.ext, or name_0.ext, name_1.ext... when it
		/// holds several. Returns false when the file can't be read or an image can't be saved.
		/// </summary>
		private bool ChangeFile(string fileName, ImageFormat format, string ext)
		{
			FiltLibIF.BayerMaster bm = new FiltLibIF.BayerMaster();

			try
			{
				if( !FiltLibIF.MakeByrData(fileName, ref bm) )
					return false;

				string folder = OutPutFolder == "" ? Path.GetDirectoryName(fileName) : OutPutFolder;
				for(int cnt = 0; cnt < bm.camno; cnt++)
				{
					Bitmap bmp;
					string name = Path.GetFileNameWithoutExtension(fileName);

					if( bm.camno > 1 )
						name += "_" + cnt.ToString();

					FiltLibIF.ByrtoBmp(bm, out bmp, cnt);
					FiltLibIF.savepicture(bmp, Path.Combine(folder, name + "." + ext), format);
					bmp.Dispose();
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
