/*
 * Runs a Windows Forms tool that hands .byr/.ifz files and other images to progress, display and
 * thumbnail dialogs, either in a batch run from the command line or from a main window. Main looks
 * at the arguments: with none it shows FormMain, and otherwise it passes every argument to one
 * FormProgress along with a /o: output folder and a /f: format, the format defaulting to the ini
 * value. In the window, buttons, menus and drag-and-drop build file lists or folder paths and open
 * FormProgress, FormDisp or FormThumbnail modally, disposing each after use. The chosen format
 * lives in imgFormat, is read from byrtobmp.ini beside the executable on Load and is written back
 * on Closed. MessageResource gives lazy static access to the localized message strings.
 */
#region Using Directives

using System;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace ByrToBmp
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class MessageResource
	{
		/// <summary>
		/// Built on the first read of ResourceManager and reused by every later lookup.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Stays null unless Culture is set, and GetString then uses the current UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal MessageResource()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ByrToBmp.MessageResource", typeof(MessageResource).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		/// Each string property looks its key up through the shared manager, and GetString returns
		/// null when the key is absent.
		/// </summary>
		internal static string ByrFiles
		{
			get
			{
				return ResourceManager.GetString("ByrFiles", resourceCulture);
			}
		}

		internal static string ErrMsg_FileSave
		{
			get
			{
				return ResourceManager.GetString("ErrMsg_FileSave", resourceCulture);
			}
		}

		internal static string ErrMsg_ImageOpen
		{
			get
			{
				return ResourceManager.GetString("ErrMsg_ImageOpen", resourceCulture);
			}
		}

		internal static string ImageFiles
		{
			get
			{
				return ResourceManager.GetString("ImageFiles", resourceCulture);
			}
		}

		internal static string Msg_ChgImage
		{
			get
			{
				return ResourceManager.GetString("Msg_ChgImage", resourceCulture);
			}
		}

		internal static string Title
		{
			get
			{
				return ResourceManager.GetString("Title", resourceCulture);
			}
		}
	}
	public class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Joined to the executable's folder both in GetFileFormat and in FormMain_Load, so the
		/// batch path and the window read the same file.
		/// </summary>
		public const string iniFileName = "byrtobmp.ini";

		private System.Windows.Forms.Button DirChgbtn;
		private System.Windows.Forms.Button FileChgBtn;
		private System.Windows.Forms.Button FileDspBtn;
		private System.Windows.Forms.OpenFileDialog openImgFileDlg;
		private System.ComponentModel.IContainer components;

		private ProfileMgr proFile;
		/// <summary>
		/// Holds "bmp", "jpg" or "tif" when set from the menu, but on Load it takes whatever text
		/// the ini holds.
		/// </summary>
		private string  imgFormat;
		private string proFileName;
		private FolderBrowserDialog folderBrowserDlg;
		private MainMenu mainMenu;
		private MenuItem fileOpen;
		private MenuItem Option;
		private MenuItem verInfo;
		private MenuItem bmpFormat;
		private MenuItem tiffFormat;
		private MenuItem menuItemEnd;
		private Button dspThumbnailImagebtn;
		private MenuItem jpegFormat;

		/// <summary>
		/// Created at the end of FormMain_Load over the same base name MessageResource uses, and
		/// read by the open and drag-drop handlers.
		/// </summary>
		private ResourceManager rm;

		public FormMain()
		{
			InitializeComponent();
		}
	
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.DirChgbtn = new System.Windows.Forms.Button();
			this.FileChgBtn = new System.Windows.Forms.Button();
			this.FileDspBtn = new System.Windows.Forms.Button();
			this.openImgFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.fileOpen = new System.Windows.Forms.MenuItem();
			this.menuItemEnd = new System.Windows.Forms.MenuItem();
			this.Option = new System.Windows.Forms.MenuItem();
			this.bmpFormat = new System.Windows.Forms.MenuItem();
			this.jpegFormat = new System.Windows.Forms.MenuItem();
			this.tiffFormat = new System.Windows.Forms.MenuItem();
			this.verInfo = new System.Windows.Forms.MenuItem();
			this.dspThumbnailImagebtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// DirChgbtn
			// 
			this.DirChgbtn.AccessibleDescription = null;
			this.DirChgbtn.AccessibleName = null;
			resources.ApplyResources(this.DirChgbtn, "DirChgbtn");
			this.DirChgbtn.BackgroundImage = null;
			this.DirChgbtn.Font = null;
			this.DirChgbtn.Name = "DirChgbtn";
			this.DirChgbtn.Click += new System.EventHandler(this.DirChgbtn_Click);
			// 
			// FileChgBtn
			// 
			this.FileChgBtn.AccessibleDescription = null;
			this.FileChgBtn.AccessibleName = null;
			resources.ApplyResources(this.FileChgBtn, "FileChgBtn");
			this.FileChgBtn.BackgroundImage = null;
			this.FileChgBtn.Font = null;
			this.FileChgBtn.Name = "FileChgBtn";
			this.FileChgBtn.Click += new System.EventHandler(this.FileChgBtn_Click);
			// 
			// FileDspBtn
			// 
			this.FileDspBtn.AccessibleDescription = null;
			this.FileDspBtn.AccessibleName = null;
			resources.ApplyResources(this.FileDspBtn, "FileDspBtn");
			this.FileDspBtn.BackgroundImage = null;
			this.FileDspBtn.Font = null;
			this.FileDspBtn.Name = "FileDspBtn";
			this.FileDspBtn.Click += new System.EventHandler(this.FileDspBtn_Click);
			// 
			// openImgFileDlg
			// 
			resources.ApplyResources(this.openImgFileDlg, "openImgFileDlg");
			// 
			// folderBrowserDlg
			// 
			resources.ApplyResources(this.folderBrowserDlg, "folderBrowserDlg");
			this.folderBrowserDlg.ShowNewFolderButton = false;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileOpen,
            this.Option,
            this.verInfo});
			resources.ApplyResources(this.mainMenu, "mainMenu");
			// 
			// fileOpen
			// 
			this.fileOpen.Index = 0;
			this.fileOpen.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemEnd});
			resources.ApplyResources(this.fileOpen, "fileOpen");
			// 
			// menuItemEnd
			// 
			this.menuItemEnd.Index = 0;
			resources.ApplyResources(this.menuItemEnd, "menuItemEnd");
			this.menuItemEnd.Click += new System.EventHandler(this.menuItemEnd_Click);
			// 
			// Option
			// 
			this.Option.Index = 1;
			this.Option.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.bmpFormat,
            this.jpegFormat,
            this.tiffFormat});
			resources.ApplyResources(this.Option, "Option");
			// 
			// bmpFormat
			// 
			this.bmpFormat.Checked = true;
			this.bmpFormat.Index = 0;
			resources.ApplyResources(this.bmpFormat, "bmpFormat");
			this.bmpFormat.RadioCheck = true;
			this.bmpFormat.Click += new System.EventHandler(this.bmpFormat_Click);
			// 
			// jpegFormat
			// 
			this.jpegFormat.Index = 1;
			resources.ApplyResources(this.jpegFormat, "jpegFormat");
			this.jpegFormat.RadioCheck = true;
			this.jpegFormat.Click += new System.EventHandler(this.jpegFormat_Click);
			// 
			// tiffFormat
			// 
			this.tiffFormat.Index = 2;
			resources.ApplyResources(this.tiffFormat, "tiffFormat");
			this.tiffFormat.RadioCheck = true;
			this.tiffFormat.Click += new System.EventHandler(this.tiffFormat_Click);
			// 
			// verInfo
			// 
			this.verInfo.Index = 2;
			resources.ApplyResources(this.verInfo, "verInfo");
			this.verInfo.Click += new System.EventHandler(this.verInfo_Click);
			// 
			// dspThumbnailImagebtn
			// 
			this.dspThumbnailImagebtn.AccessibleDescription = null;
			this.dspThumbnailImagebtn.AccessibleName = null;
			resources.ApplyResources(this.dspThumbnailImagebtn, "dspThumbnailImagebtn");
			this.dspThumbnailImagebtn.BackgroundImage = null;
			this.dspThumbnailImagebtn.Font = null;
			this.dspThumbnailImagebtn.Name = "dspThumbnailImagebtn";
			this.dspThumbnailImagebtn.Click += new System.EventHandler(this.dspThumbnailImagebtn_Click);
			// 
			// FormMain
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.dspThumbnailImagebtn);
			this.Controls.Add(this.FileDspBtn);
			this.Controls.Add(this.FileChgBtn);
			this.Controls.Add(this.DirChgbtn);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = null;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "FormMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.Closed += new System.EventHandler(this.FormMain_Closed);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormMain_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormMain_DragEnter);
			this.ResumeLayout(false);
		}
		
		[STAThread]
		private static void Main()
		{
			string[] cmdline;
			// Element 0 is the program itself, so a length of 1 means no arguments were given.
			cmdline = System.Environment.GetCommandLineArgs();
			int numOfCmdline = cmdline.Length;

			if( numOfCmdline == 1 )
				Application.Run(new FormMain());
			else
			{
				int cnt;
				// Receives every argument after element 0, the /o: and /f: tokens included, and
				// all of them go to SetChangeFile.
				string[] argv = new string[numOfCmdline - 1];
				string outputFolder = "";
				string iniFmt = GetFileFormat();

				for( cnt = 1; cnt < numOfCmdline; cnt++ )
				{
					argv[cnt - 1] = cmdline[cnt];

					// The prefix test ignores case but Substring keeps the text as typed, so
					// "/O:Out" gives "Out"; if an option repeats, the last one wins.
					if( argv[cnt - 1].ToLower().StartsWith("/o:") )
						outputFolder = argv[cnt - 1].Substring(3);

					if( argv[cnt - 1].ToLower().StartsWith("/f:") )
						iniFmt = argv[cnt - 1].Substring(3);
				}

				FormProgress pgDlg = new FormProgress();

				pgDlg.ErrOutPut = false;
				pgDlg.SetChangeFile(argv);
				pgDlg.ImgFormat = iniFmt;
				pgDlg.OutPutFolder = outputFolder;

				// Without /o: the folder is the empty string, which CreateDirectory rejects; the
				// empty catch swallows that and any other failure.
				try{ Directory.CreateDirectory(pgDlg.OutPutFolder); }
				catch{}

				pgDlg.ShowDialog();
				pgDlg.Dispose();
				pgDlg = null;
			}
		}
		private void DirChgbtn_Click(object sender, System.EventArgs e)
		{
			DialogResult dr = folderBrowserDlg.ShowDialog();

			if( dr == DialogResult.OK )
			{
				FileInfo[] fInfo;

				FormProgress pgDlg = new FormProgress();
				DirectoryInfo dInfo = new DirectoryInfo(folderBrowserDlg.SelectedPath);

				// Two passes share one dialog, first .byr and then .ifz, and the dialog is shown
				// for each pass even when GetFiles finds nothing.
				fInfo = dInfo.GetFiles("*.byr");
				pgDlg.SetChangeFile(fInfo);
				pgDlg.ImgFormat = imgFormat;
				pgDlg.ShowDialog();

				fInfo = dInfo.GetFiles("*.ifz");
				pgDlg.SetChangeFile(fInfo);
				pgDlg.ImgFormat = imgFormat;
				pgDlg.ShowDialog();
				
				pgDlg.Dispose();
				pgDlg = null;
			}
		}
		private void FileDspBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The filter is reset here because FileChgBtn_Click changes it; Multiselect may
				// still be on from there, but only the first name is used.
				openImgFileDlg.Filter = rm.GetString("ImageFiles");

				if( openImgFileDlg.ShowDialog() == DialogResult.OK )
				{
					int scnt;

					Bitmap[] buf;
					FormDisp dDlg;
					FiltLibIF.BayerMaster bm = new FiltLibIF.BayerMaster();
			
					try
					{
						if(Path.GetExtension(openImgFileDlg.FileName).ToLower() == ".byr" || 
						   Path.GetExtension(openImgFileDlg.FileName).ToLower() == ".ifz")
						{
							// MakeByrData fills bm, and one bitmap is then made per camno index,
							// so camno 2 fills buf[0] and buf[1].
							FiltLibIF.MakeByrData(openImgFileDlg.FileName, ref bm);

							buf = new Bitmap[bm.camno];

							for(scnt = 0; scnt < bm.camno; scnt++)
								FiltLibIF.ByrtoBmp(bm, out buf[scnt], scnt);
						}
						else
						{
							buf    = new Bitmap[1];
							// The file is decoded from a stream and copied into a new Bitmap so
							// the stream and image can close; camno is set to 1 so FormDisp is
							// built for one image.
							using( FileStream pF = new FileStream(openImgFileDlg.FileName, FileMode.Open) )
							using( System.Drawing.Image img = System.Drawing.Image.FromStream(pF) )
								buf[0] = new Bitmap(img);
							bm.camno = 1;
						}

						dDlg = new FormDisp(bm.camno);
						dDlg.FileName = openImgFileDlg.FileName;
						dDlg.DispBmpSet(buf);
						dDlg.DispBmp(0);
						dDlg.Activate();
						dDlg.ShowInTaskbar = false;
						dDlg.ShowDialog();
						// FormDisp disposes itself on close; the bitmaps it showed are freed here.
						foreach( Bitmap b in buf )
							b.Dispose();
					}
					catch
					{
						// This catch covers decoding and display; the outer one covers the dialog
						// and the filter lookup.
						MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
					}
				}
			}
			catch
			{
				MessageBox.Show(rm.GetString("ErrMsg_ImageOpen"));
			}
		}
		private void FileChgBtn_Click(object sender, System.EventArgs e)
		{
			openImgFileDlg.Filter = rm.GetString("ByrFiles");
			openImgFileDlg.Multiselect = true;

			if( openImgFileDlg.ShowDialog() == DialogResult.OK )
			{
				FormProgress pgDlg;
				string[] fileName = openImgFileDlg.FileNames;

				pgDlg = new FormProgress();
				pgDlg.SetChangeFile(fileName);
				pgDlg.ImgFormat = imgFormat;
				pgDlg.ShowDialog();
				pgDlg.Dispose();
				pgDlg = null;
			}
		}
		private void FormMain_Load(object sender, System.EventArgs e)
		{
			proFile = new ProfileMgr();
			proFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + FormMain.iniFileName;

			imgFormat = GetFileFormat();
			
			bmpFormat.Checked  = false;
			jpegFormat.Checked = false;
			tiffFormat.Checked = false;

			// A value other than the three known ones leaves no item checked, while imgFormat
			// keeps it and passes it on.
			switch(imgFormat)
			{
				case "bmp":
					bmpFormat.Checked = true;
					break;
				case "jpg":
					jpegFormat.Checked = true;
					break;
				case "tif":
					tiffFormat.Checked = true;
					break;
			}

			rm = new System.Resources.ResourceManager("ByrToBmp.MessageResource", GetType().Assembly);
		}
		/// <summary>
		/// Static so Main can call it without a form; "bmp" is the default when the ini has no
		/// FORMAT key.
		/// </summary>
		private static string GetFileFormat()
		{
			ProfileMgr proFile = new ProfileMgr();

			string proFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + FormMain.iniFileName;

			return proFile.GetPrivateProfileString("SAVEIMAGE", "FORMAT", "bmp", proFileName);
		}
		private void FormMain_DragEnter(object sender, DragEventArgs e)
		{
			int cnt;
			int folNum = 0;
			
			// A drop is refused only when several items include a folder: [dir] and [f1,f2] give
			// Copy, [dir,f1] gives None, and non-file data also gets Copy.
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				for(cnt = 0; cnt < fileName.Length; cnt++)
					if((File.GetAttributes(fileName[cnt]) & FileAttributes.Directory) == FileAttributes.Directory)
						folNum++;

				if(fileName.Length > 1 && folNum > 0)
					e.Effect = DragDropEffects.None;
				else
					e.Effect = DragDropEffects.Copy;
			}
			else
				e.Effect = DragDropEffects.Copy;
		}
		private void FormMain_DragDrop(object sender, DragEventArgs e)
		{
			int cnt;
			int folNum = 0;
			DialogResult rt;
			string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			// GetAttributes is called on each dropped path to count folders, which picks the
			// branch below.
			for(cnt = 0; cnt < fileName.Length; cnt++)
				if((File.GetAttributes(fileName[cnt]) & FileAttributes.Directory)== FileAttributes.Directory)
					folNum++;

			Activate();

			// A lone folder lets FormChoice pick: OK converts its .byr then .ifz files, Yes opens
			// thumbnails, and any other result does nothing.
			if(folNum == 1 && fileName.Length == 1)
			{
				FormChoice chDlg = new FormChoice();

				rt = chDlg.ShowDialog();
				chDlg.Dispose();
				// Lets the main window handle pending messages, such as repainting where the
				// closed dialog was, before the next step begins.
				Application.DoEvents();

				if(rt == DialogResult.OK)
				{
					FileInfo[] fInfo;
					
					FormProgress pgDlg = new FormProgress();
					DirectoryInfo dInfo = new DirectoryInfo(fileName[0]);

					fInfo = dInfo.GetFiles("*.byr");
					pgDlg.SetChangeFile(fInfo);
					pgDlg.ImgFormat = imgFormat;
					pgDlg.ShowDialog();

					fInfo = dInfo.GetFiles("*.ifz");
					pgDlg.SetChangeFile(fInfo);
					pgDlg.ImgFormat = imgFormat;
					pgDlg.ShowDialog();
				
					pgDlg.Dispose();
					pgDlg = null;
				}
				else if(rt == DialogResult.Yes)
				{
					FormThumbnail thDlg;

					thDlg = new FormThumbnail(fileName[0]);
					thDlg.ShowDialog();
					thDlg.Dispose();
				}
			}
			else
			{
				// Any other drop, meaning files only given DragEnter's check, asks Yes/No and then
				// passes the raw paths to FormProgress.
				rt = MessageBox.Show(rm.GetString("Msg_ChgImage"), rm.GetString("Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				Application.DoEvents();

				if(rt == DialogResult.Yes)
				{
					FormProgress pgDlg;
					
					pgDlg = new FormProgress();

					pgDlg.SetChangeFile(fileName);
					pgDlg.ImgFormat = imgFormat;
					pgDlg.ShowDialog();
					pgDlg.Dispose();
					pgDlg = null;
				}
			}
		}
		/// <summary>
		/// The three format handlers keep the menu items as a manual radio group; a new imgFormat
		/// applies to the next dialog opened and is saved on close.
		/// </summary>
		private void jpegFormat_Click(object sender, System.EventArgs e)
		{
			bmpFormat.Checked  = false;
			jpegFormat.Checked = true;
			tiffFormat.Checked = false;

			imgFormat = "jpg";
		}
		private void bmpFormat_Click(object sender, System.EventArgs e)
		{
			bmpFormat.Checked  = true;
			jpegFormat.Checked = false;
			tiffFormat.Checked = false;

			imgFormat = "bmp";
		}
		private void tiffFormat_Click(object sender, System.EventArgs e)
		{
			bmpFormat.Checked  = false;
			jpegFormat.Checked = false;
			tiffFormat.Checked = true;

			imgFormat = "tif";
		}
		private void FormMain_Closed(object sender, System.EventArgs e)
		{
			// proFile and proFileName are set in FormMain_Load, so this save depends on Load
			// having run.
			proFile.WritePrivateProfileString("SAVEIMAGE", "FORMAT", imgFormat, proFileName);
		}
		private void menuItemEnd_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void dspThumbnailImagebtn_Click(object sender, System.EventArgs e)
		{
			FormThumbnail thDlg = null;
			// The same folder dialog as DirChgbtn_Click is reused, so it opens at the last chosen
			// path.
			DialogResult rt = folderBrowserDlg.ShowDialog();

			if( rt == DialogResult.OK )
			{
				thDlg = new FormThumbnail(folderBrowserDlg.SelectedPath);
				thDlg.ShowDialog();
				thDlg.Dispose();
			}
		}
		private void verInfo_Click(object sender, System.EventArgs e)
		{
			// Shown modally and disposed once it closes, like the other dialogs.
			FormVersion vDlg = new FormVersion();

			vDlg.ShowDialog();
			vDlg.Dispose();
		}
	}
}
