/*
 * Drives the program's windows in process: the main window's buttons, format menu and
 * drag-and-drop, the saving of settings, the texts of each form, the image viewer's stepping and
 * saving, the thumbnail list, and conversions started from a file dialog that a timer answers.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ByrToBmp.Tests
{
	public class FormsTests
	{
		static T Find<T>(Control form, string name) where T : Control
		{
			// Searches the whole control tree by name; Single makes a missing or duplicated name
			// fail the test.
			return (T)form.Controls.Find(name, true).Single();
		}

		static IEnumerable<Control> Descendants(Control parent)
		{
			// Lists every control below parent depth first, each one before its own children.
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}

		static MenuItem[] Formats(FormMain form)
		{
			// The second top-level menu is taken to be the format menu, in the order BMP, JPEG,
			// TIFF.
			return form.Menu.MenuItems[1].MenuItems.Cast<MenuItem>().ToArray();
		}

		[Fact]
		public void MainWindowStartsWithItsButtonsAndOneFormat()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				Assert.Equal("Convert files", Find<Button>(form, "FileChgBtn").Text);
				Assert.Equal("Convert a folder", Find<Button>(form, "DirChgbtn").Text);
				Assert.Equal("Display an image", Find<Button>(form, "FileDspBtn").Text);
				Assert.Equal("Thumbnails", Find<Button>(form, "dspThumbnailImagebtn").Text);
				Assert.Equal(new[] { "BMP", "JPEG", "TIFF" }, Formats(form).Select(m => m.Text));
				Assert.Single(Formats(form), m => m.Checked);
				form.Close();
			}
		}

		[Fact]
		public void FormatChosenIsSavedOnExitAndRestored()
		{
			// Deleting the settings file first means that the restored choice can come only from
			// this run.
			File.Delete(RawFile.IniPath());
			FormMain form = new FormMain();
			form.Show();
			Formats(form)[1].PerformClick();
			Assert.Single(Formats(form), m => m.Checked);
			// The first item of the first menu is expected to close and dispose the window and
			// store the chosen format, here JPEG as jpg.
			form.Menu.MenuItems[0].MenuItems[0].PerformClick();

			Assert.True(form.IsDisposed);
			Assert.Equal("jpg", new ProfileMgr().GetPrivateProfileString("SAVEIMAGE", "FORMAT", "", RawFile.IniPath()));
			using (FormMain again = new FormMain())
			{
				again.Show();
				Assert.Equal(new[] { false, true, false }, Formats(again).Select(m => m.Checked));
				again.Close();
			}
		}

		[Fact]
		public void EveryFormOpensWithItsTexts()
		{
			// The four arrays run in parallel: index i gives the form, its title, a control name
			// and that control's text.
			Form[] forms = { new FormChoice(), new FormDisp(1), new FormThumbnail(RawFile.NewFolder()), new FormVersion(), new FormProgress() };
			string[] titles = { "ByrToBmp", "ByrToBmp - Display", "ByrToBmp - Thumbnails", "Version", "Converting" };
			string[] names = { "chgBtn", "saveFilebtn", "OKbtn", "OKBtn", "progressBar" };
			string[] texts = { "Convert", "Save", "OK", "OK", "" };

			for (int i = 0; i < forms.Length; i++)
			{
				forms[i].Show();
				Assert.Equal(titles[i], forms[i].Text);
				Assert.Equal(texts[i], Find<Control>(forms[i], names[i]).Text);
				Assert.True(forms[i].ClientSize.Width > 200);
			}
			// forms[3] is the version window, and its date label must show the executable's last
			// write time in the general format.
			Assert.Equal(String.Format("{0:G}", File.GetLastWriteTime(Application.ExecutablePath)), Find<Label>(forms[3], "AppdateLbl").Text);
			foreach (Form form in forms)
				form.Close();
		}

		[Fact]
		public void DisplayStepsThroughTheImages()
		{
			Bitmap[] bmps = { new Bitmap(4, 4), new Bitmap(2, 2) };
			using (FormDisp form = new FormDisp(2))
			{
				form.DispBmpSet(bmps);
				form.DispBmp(0);
				form.Show();
				Button back = Find<Button>(form, "chgImgBackbtn");
				Button next = Find<Button>(form, "chgImgNextbtn");
				// On the first image Back is disabled, and on the last Next is, so each click also
				// checks the state of the buttons.
				Assert.False(back.Enabled);

				next.PerformClick();
				Assert.Equal("No.1", Find<Label>(form, "label1").Text);
				Assert.Same(bmps[1], Find<PictureBox>(form, "pictureBox1").Image);
				Assert.False(next.Enabled);

				back.PerformClick();
				Assert.Equal("No.0", Find<Label>(form, "label1").Text);
				Assert.Same(bmps[0], Find<PictureBox>(form, "pictureBox1").Image);
				Assert.False(back.Enabled);
				Assert.True(next.Enabled);
			}
		}

		/// <summary>
		/// Clicks button and, once a file dialog is up with a file name box that reads offered,
		/// types name into it and presses the dialog's accept button.
		/// </summary>
		static void Answer(Form owner, string buttonName, string offered, string name)
		{
			// The file dialog is modal, so the click below blocks; a Windows Forms timer ticks on
			// the same thread inside the dialog's message loop and answers it.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += (s, e) =>
			{
				// The last visible open form other than owner is taken to be the dialog; until one
				// is up, the tick does nothing and the timer keeps polling every 100 ms.
				Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != owner && f.Visible);
				if (dlg == null)
					return;
				timer.Stop();
				ComboBox fileName = Descendants(dlg).OfType<ComboBox>().FirstOrDefault(c => c.Text == offered);
				// A dialog that doesn't offer the expected name is closed unanswered, so nothing
				// is saved and the test's later checks fail.
				if (fileName == null)
					dlg.Close();
				else
				{
					fileName.Text = name;
					dlg.AcceptButton.PerformClick();
				}
			};
			timer.Start();
			Find<Button>(owner, buttonName).PerformClick();
		}

		[Fact]
		public void ChosenFileIsConvertedInTheFormatChosen()
		{
			string file = RawFile.Write(Path.Combine(RawFile.NewFolder(), "two.ifz"), RawFile.Flat(4, 4, 200, 100, 50), RawFile.Flat(2, 2, 1, 2, 3));
			using (FormMain form = new FormMain())
			{
				form.Show();
				Formats(form)[2].PerformClick();
				// The third format is TIFF; a file of two images is expected to give name_0.tif
				// and name_1.tif beside it.
				Answer(form, "FileChgBtn", "", file);
				form.Close();
			}
			using (Bitmap bmp = new Bitmap(Path.ChangeExtension(file, null) + "_0.tif"))
				Assert.Equal(Color.FromArgb(200, 100, 50), bmp.GetPixel(2, 2));
			Assert.True(File.Exists(Path.ChangeExtension(file, null) + "_1.tif"));
		}

		[Fact]
		public void ShownImageIsSavedUnderTheNameOfferedInTheFormatOfItsExtension()
		{
			string dir = RawFile.NewFolder();
			using (FormDisp form = new FormDisp(2))
			{
				form.FileName = Path.Combine(dir, "shot.byr");
				form.DispBmpSet(new[] { new Bitmap(4, 4), new Bitmap(3, 2) });
				form.DispBmp(0);
				form.Show();
				Find<Button>(form, "chgImgNextbtn").PerformClick();

				// With the second image shown, the save dialog is expected to offer shot_1; taking
				// that name saves a BMP, and the second answer's .jpg name saves a JPEG.
				Answer(form, "saveFilebtn", "shot_1", "shot_1");
				Answer(form, "saveFilebtn", "shot_1", Path.Combine(dir, "copy.jpg"));
			}
			using (Image img = Image.FromFile(Path.Combine(dir, "shot_1.bmp")))
			{
				Assert.Equal(ImageFormat.Bmp.Guid, img.RawFormat.Guid);
				Assert.Equal(new Size(3, 2), img.Size);
			}
			using (Image img = Image.FromFile(Path.Combine(dir, "copy.jpg")))
				Assert.Equal(ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
		}

		[Fact]
		public void ThumbnailsFollowTheChoiceAndKeepIt()
		{
			string dir = RawFile.NewFolder();
			RawFile.Write(Path.Combine(dir, "a.byr"), RawFile.Flat(8, 6, 200, 100, 50));
			RawFile.Write(Path.Combine(dir, "b.byr"), RawFile.Flat(6, 8, 200, 100, 50));
			RawFile.Write(Path.Combine(dir, "c.ifz"), RawFile.Flat(4, 4, 200, 100, 50));
			// d.ifz is not a whole raw file and e.bmp is no raw file, so neither is expected among
			// the raw files listed.
			File.WriteAllBytes(Path.Combine(dir, "d.ifz"), new byte[] { 1, 0, 0, 0, 9 });
			new Bitmap(5, 5).Save(Path.Combine(dir, "e.bmp"), ImageFormat.Bmp);
			new ProfileMgr().WritePrivateProfileString("THUMBNAIL", "DISPIMG", "1", RawFile.IniPath());

			FormThumbnail form = new FormThumbnail(dir);
			form.Show();
			ListView list = Find<ListView>(form, "listByrImgView");
			Func<string[]> names = () => list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray();
			Assert.Equal(new[] { "a.byr", "b.byr" }, names());
			// Thumbnails are expected at 160 x 120, whatever the images' own sizes.
			Assert.Equal(new Size(160, 120), list.LargeImageList.ImageSize);

			Find<RadioButton>(form, "ifzFileRBtn").PerformClick();
			Assert.Equal(new[] { "c.ifz" }, names());
			Find<RadioButton>(form, "bmpFileRBtn").PerformClick();
			// Choosing BMP and then closing is expected to write the choice back to the settings
			// file, and the second form restores it.
			form.Close();
			form.Dispose();

			Assert.Equal(2, new ProfileMgr().GetPrivateProfileInt("THUMBNAIL", "DISPIMG", 0, RawFile.IniPath()));
			using (FormThumbnail again = new FormThumbnail(dir))
			{
				again.Show();
				list = Find<ListView>(again, "listByrImgView");
				Assert.True(Find<RadioButton>(again, "bmpFileRBtn").Checked);
				Assert.Equal(new[] { "e.bmp" }, names());
				// The thumbnail restored with the choice must still be there to draw.
				Assert.Equal(new Size(160, 120), list.LargeImageList.Images[0].Size);
				again.Close();
			}
		}

		[Fact]
		public void DropTakesOneFolderOrFilesOnly()
		{
			string dir = RawFile.NewFolder();
			string file = RawFile.Write(Path.Combine(dir, "a.byr"), RawFile.Flat(2, 2, 1, 2, 3));
			MethodInfo dragEnter = typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance);

			using (FormMain form = new FormMain())
			{
				Func<string[], DragDropEffects> drop = items =>
				{
					DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, items), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
					// OnDragEnter is protected, so it is reached through reflection; the effect it
					// sets shows whether the drop would be taken.
					dragEnter.Invoke(form, new object[] { e });
					return e.Effect;
				};
				// A folder mixed with files is refused, while a lone folder or files alone are
				// accepted.
				Assert.Equal(DragDropEffects.None, drop(new[] { dir, file }));
				Assert.Equal(DragDropEffects.Copy, drop(new[] { dir }));
				Assert.Equal(DragDropEffects.Copy, drop(new[] { file, file }));
			}

			// Escape on the question asked for a lone folder cancels it.
			using (FormChoice choice = new FormChoice())
			{
				choice.Show();
				// ProcessDialogKey is protected too, and sending it Escape acts as that key
				// pressed in the dialog.
				typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(choice, new object[] { Keys.Escape });
				Assert.Equal(DialogResult.Cancel, choice.DialogResult);
			}
		}
	}
}
