/*
 * A modal dialog with three buttons whose DialogResult values, OK, Yes and Cancel, tell the caller
 * which action was picked. The resources file supplies each control's text and layout, and because
 * cancelBtn is also the form's CancelButton, the Escape key ends the dialog with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ByrToBmp
{
	/// <summary>
	/// FormChoice の概要の説明です。
	/// </summary>
	public class FormChoice : System.Windows.Forms.Form
	{

		/// <summary>
		/// Each of the three buttons gets its DialogResult in InitializeComponent, and that value
		/// is the dialog's only output to its caller.
		/// </summary>
		private System.Windows.Forms.Button chgBtn;
        private System.Windows.Forms.Button thumbnailBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public FormChoice()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChoice));
            this.chgBtn = new System.Windows.Forms.Button();
            this.thumbnailBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chgBtn
            // 
            this.chgBtn.AccessibleDescription = null;
            this.chgBtn.AccessibleName = null;
            resources.ApplyResources(this.chgBtn, "chgBtn");
            this.chgBtn.BackgroundImage = null;
            this.chgBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.chgBtn.Font = null;
            this.chgBtn.Name = "chgBtn";
            this.chgBtn.Click += new System.EventHandler(this.chgBtn_Click);
            // 
            // thumbnailBtn
            // 
            this.thumbnailBtn.AccessibleDescription = null;
            this.thumbnailBtn.AccessibleName = null;
            resources.ApplyResources(this.thumbnailBtn, "thumbnailBtn");
            this.thumbnailBtn.BackgroundImage = null;
            this.thumbnailBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.thumbnailBtn.Font = null;
            this.thumbnailBtn.Name = "thumbnailBtn";
            this.thumbnailBtn.Click += new System.EventHandler(this.thumbnailBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.AccessibleDescription = null;
            this.cancelBtn.AccessibleName = null;
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackgroundImage = null;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Font = null;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // FormChoice
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.thumbnailBtn);
            this.Controls.Add(this.chgBtn);
            this.Font = null;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChoice";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// 変換ボタンクリック
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">イベントオブジェクト</param>
		private void chgBtn_Click(object sender, System.EventArgs e)
		{
			// The button's OK value is copied to the form's DialogResult before this handler runs,
			// so Close and Dispose end the dialog with that choice. After this the form instance
			// cannot be shown again.
			Close();
            Dispose();	
		}

		/// <summary>
		/// サムネイル表示
		/// </summary>
		/// <param name="sender">イベントソース</param>
		/// <param name="e">イベントオブジェクト</param>
		private void thumbnailBtn_Click(object sender, System.EventArgs e)
		{
            // This ends the dialog the same way as the convert button, but here the Yes result is
            // what reports the thumbnail choice.
            Close();
            Dispose();	
		}

        private void label1_Click(object sender, System.EventArgs e)
        {
        
        }
	}
}
