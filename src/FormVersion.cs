/*
 * An about dialog whose texts come from the resources file, except the date label, which Load
 * fills with the last write time of the running executable. OK is the accept button and also
 * closes the form through its DialogResult.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace ByrToBmp
{
	/// <summary>
	/// FormVersion の概要の説明です。
	/// </summary>
	public class FormVersion : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Label copyrightLbl;
        private System.Windows.Forms.Label AppNameVerLbl;
        private System.Windows.Forms.Label AppdateLbl;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public FormVersion()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVersion));
            this.copyrightLbl = new System.Windows.Forms.Label();
            this.OKBtn = new System.Windows.Forms.Button();
            this.AppNameVerLbl = new System.Windows.Forms.Label();
            this.AppdateLbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // copyrightLbl
            // 
            resources.ApplyResources(this.copyrightLbl, "copyrightLbl");
            this.copyrightLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyrightLbl.Name = "copyrightLbl";
            // 
            // OKBtn
            // 
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKBtn, "OKBtn");
            this.OKBtn.Name = "OKBtn";
            // 
            // AppNameVerLbl
            // 
            this.AppNameVerLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.AppNameVerLbl, "AppNameVerLbl");
            this.AppNameVerLbl.Name = "AppNameVerLbl";
            this.AppNameVerLbl.Click += new System.EventHandler(this.AppNameVerLbl_Click);
            // 
            // AppdateLbl
            // 
            this.AppdateLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.AppdateLbl, "AppdateLbl");
            this.AppdateLbl.Name = "AppdateLbl";
            // 
            // FormVersion
            // 
            this.AcceptButton = this.OKBtn;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.AppdateLbl);
            this.Controls.Add(this.AppNameVerLbl);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.copyrightLbl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormVersion";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormVersion_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// バージョン情報 load
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void FormVersion_Load(object sender, System.EventArgs e)
        {
            // This reads the executable file's last write time on disk, so copying or rebuilding
            // the file changes the date shown.
            DateTime wLastUpdate =
                File.GetLastWriteTime(Application.ExecutablePath);
            // G is the current culture's general pattern, a short date followed by a long time.
            AppdateLbl.Text = String.Format("{0:G}", wLastUpdate);
        }

        /// <summary>
        /// バージョンクリック
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントオブジェクト</param>
        private void AppNameVerLbl_Click(object sender, System.EventArgs e)
        {

        }
    }
}
