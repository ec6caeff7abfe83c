/*
 * Runs the built program under Mono as a child process to convert raw files in batch, and drives
 * FormProgress in process, checking which image files appear, where, and in which format and
 * colour.
 */
using System.IO;
using System.Drawing;
using System.Diagnostics;
using Xunit;

namespace ByrToBmp.Tests
{
	public class FormProgressTests
	{
		static readonly string exe = typeof(FormMain).Assembly.Location;

		static void RunBatch(params string[] args)
		{
			// Every argument is quoted so that paths with spaces reach the program whole, and the
			// program must exit with code 0 within a minute.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"");
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process p = Process.Start(psi))
			{
				Assert.True(p.WaitForExit(60000));
				Assert.Equal(0, p.ExitCode);
			}
		}

		[Fact]
		public void BatchConvertsIntoTheOutputFolderInTheFormatAsked()
		{
			string dir = RawFile.NewFolder();
			string one = RawFile.Write(Path.Combine(dir, "one.byr"), RawFile.Flat(8, 6, 200, 100, 50));
			string two = RawFile.Write(Path.Combine(dir, "two.ifz"), RawFile.Flat(6, 4, 250, 0, 0), RawFile.Flat(4, 4, 0, 0, 250));
			string output = Path.Combine(dir, "out");

			RunBatch(one, two, "/o:" + output, "/f:jpg");

			// one.byr gives one file, and two.ifz, which holds two images, gives two files with _0
			// and _1 suffixes; the source folder keeps just its two files because GetFiles lists
			// no folders.
			Assert.Equal(3, Directory.GetFiles(output).Length);
			Assert.Equal(2, Directory.GetFiles(dir).Length);
			using (Bitmap bmp = new Bitmap(Path.Combine(output, "one.jpg")))
				RawFile.AssertColor(Color.FromArgb(200, 100, 50), bmp.GetPixel(4, 3), 8);
			using (Bitmap bmp = new Bitmap(Path.Combine(output, "two_0.jpg")))
				RawFile.AssertColor(Color.FromArgb(250, 0, 0), bmp.GetPixel(3, 2), 8);
			using (Bitmap bmp = new Bitmap(Path.Combine(output, "two_1.jpg")))
				RawFile.AssertColor(Color.FromArgb(0, 0, 250), bmp.GetPixel(2, 2), 8);
		}

		[Fact]
		public void BatchWithoutFormatTakesTheSavedOne()
		{
			string dir = RawFile.NewFolder();
			string one = RawFile.Write(Path.Combine(dir, "one.byr"), RawFile.Flat(8, 6, 200, 100, 50));

			// The format stored in the settings file beside the program is expected to apply when
			// no /f: option is given; with no /o: option the image lands beside its source.
			new ProfileMgr().WritePrivateProfileString("SAVEIMAGE", "FORMAT", "tif", RawFile.IniPath(exe));
			RunBatch(one);

			using (Image img = Image.FromFile(Path.Combine(dir, "one.tif")))
				Assert.Equal(System.Drawing.Imaging.ImageFormat.Tiff.Guid, img.RawFormat.Guid);
		}

		[Fact]
		public void FolderIsConvertedInTwoRunsOfOneDialog()
		{
			DirectoryInfo dir = new DirectoryInfo(RawFile.NewFolder());
			RawFile.Write(Path.Combine(dir.FullName, "a.byr"), RawFile.Flat(4, 4, 200, 100, 50));
			RawFile.Write(Path.Combine(dir.FullName, "b.ifz"), RawFile.Flat(4, 4, 10, 20, 30), RawFile.Flat(2, 2, 1, 2, 3));

			using (FormProgress pgDlg = new FormProgress())
			{
				pgDlg.SetChangeFile(dir.GetFiles("*.byr"));
				pgDlg.ImgFormat = "bmp";
				// Each ShowDialog fires VisibleChanged, which queues ChangeImage; that converts
				// the list set last and closes the dialog, so the second call converts only the
				// .ifz files.
				pgDlg.ShowDialog();
				pgDlg.SetChangeFile(dir.GetFiles("*.ifz"));
				pgDlg.ShowDialog();
			}

			using (Bitmap bmp = new Bitmap(Path.Combine(dir.FullName, "a.bmp")))
				Assert.Equal(Color.FromArgb(200, 100, 50), bmp.GetPixel(1, 1));
			using (Bitmap bmp = new Bitmap(Path.Combine(dir.FullName, "b_0.bmp")))
				Assert.Equal(Color.FromArgb(10, 20, 30), bmp.GetPixel(1, 1));
			Assert.True(File.Exists(Path.Combine(dir.FullName, "b_1.bmp")));
		}
	}
}
