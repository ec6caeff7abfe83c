using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace ByrToBmp.Tests
{
	/// <summary>
	/// Writes raw .byr/.ifz files in the layout that the README gives, and finds the program's
	/// settings file.
	/// </summary>
	static class RawFile
	{
		/// <summary>
		/// One image: its width, height and samples, row by row.
		/// </summary>
		public static byte[] Image(int w, int h, byte[] samples)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(w);
			bw.Write(h);
			bw.Write(samples);
			return ms.ToArray();
		}

		/// <summary>
		/// One image of a flat colour: red where x and y are even, blue where both are odd.
		/// </summary>
		public static byte[] Flat(int w, int h, byte r, byte g, byte b)
		{
			byte[] samples = new byte[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					samples[y * w + x] = x % 2 == 0 && y % 2 == 0 ? r : x % 2 == 1 && y % 2 == 1 ? b : g;
			return Image(w, h, samples);
		}

		public static string Write(string path, params byte[][] images)
		{
			using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
			{
				bw.Write(images.Length);
				foreach (byte[] image in images)
					bw.Write(image);
			}
			return path;
		}

		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "byrtobmp-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// The settings file's path as FormMain and FormThumbnail build it.
		/// </summary>
		public static string IniPath(string exePath)
		{
			return Path.GetDirectoryName(exePath) + "\\" + FormMain.iniFileName;
		}

		public static string IniPath()
		{
			return IniPath(Application.ExecutablePath);
		}

		public static void AssertColor(Color expected, Color actual, int tolerance)
		{
			Xunit.Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
				&& Math.Abs(expected.B - actual.B) <= tolerance, "expected " + expected + ", got " + actual);
		}
	}
}
