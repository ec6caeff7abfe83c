using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ByrToBmp
{
	/// <summary>
	/// The kinds of image file that ImageFileInfo.type names.
	/// </summary>
	public enum IMAGE_TYPE
	{
		UNKNOWN,
		BYR,
		IFZ,
		BMP,
		JPG,
		TIF
	}

	/// <summary>
	/// Reads the raw .byr/.ifz files, decodes their RGGB Bayer mosaic into bitmaps and saves
	/// bitmaps. Both extensions hold the same layout: an int32 image count, then for each image
	/// an int32 width, an int32 height and width x height one-byte samples, little-endian.
	/// </summary>
	public class FiltLibIF
	{
		/// <summary>
		/// The images of one raw file: camno of them, image n being width[n] x height[n] samples
		/// in data[n], row by row from the top left.
		/// </summary>
		public struct BayerMaster
		{
			public int camno;
			public int[] width;
			public int[] height;
			public byte[][] data;
		}

		/// <summary>
		/// Reads a .byr or .ifz file into bm. A missing or unreadable file returns false and leaves
		/// camno 0; no message is shown, the callers do that.
		/// </summary>
		public static bool MakeByrData(string fileName, ref BayerMaster bm)
		{
			List<int> width = new List<int>();
			List<int> height = new List<int>();
			List<byte[]> data = new List<byte[]>();

			bm.camno = 0;
			try
			{
				using(BinaryReader br = new BinaryReader(File.OpenRead(fileName)))
				{
					int num = br.ReadInt32();

					if( num < 1 )
						return false;

					for(int cnt = 0; cnt < num; cnt++)
					{
						int w = br.ReadInt32();
						int h = br.ReadInt32();

						// The samples must all be there before they are allocated.
						if( w < 1 || h < 1 || (long)w * h > br.BaseStream.Length - br.BaseStream.Position )
							return false;

						width.Add(w);
						height.Add(h);
						data.Add(br.ReadBytes(w * h));
					}
				}
			}
			catch
			{
				// A missing file, a path that is no file and a file that ends inside a header.
				return false;
			}

			bm.width = width.ToArray();
			bm.height = height.ToArray();
			bm.data = data.ToArray();
			bm.camno = data.Count;
			return true;
		}

		/// <summary>
		/// Decodes image number no of bm into a new 24-bit bitmap. Each pixel keeps its own
		/// sample for its own colour; each other colour is the mean, rounded down, of that
		/// colour's samples among the eight neighbours inside the image, 0 where there is none.
		/// </summary>
		public static bool ByrtoBmp(BayerMaster bm, out Bitmap bmp, int no)
		{
			bmp = null;
			if( no < 0 || no >= bm.camno )
				return false;

			int w = bm.width[no];
			int h = bm.height[no];
			byte[] src = bm.data[no];

			bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte[] line = new byte[w * 3];
			int[] sum = new int[3];
			int[] num = new int[3];

			for(int y = 0; y < h; y++)
			{
				for(int x = 0; x < w; x++)
				{
					Array.Clear(sum, 0, 3);
					Array.Clear(num, 0, 3);

					for(int ny = Math.Max(y - 1, 0); ny <= Math.Min(y + 1, h - 1); ny++)
						for(int nx = Math.Max(x - 1, 0); nx <= Math.Min(x + 1, w - 1); nx++)
						{
							if( nx == x && ny == y )
								continue;
							int c = BayerColor(nx, ny);
							sum[c] += src[ny * w + nx];
							num[c]++;
						}

					// The own colour is the own sample.
					sum[BayerColor(x, y)] = src[y * w + x];
					num[BayerColor(x, y)] = 1;

					// A 24-bit pixel is stored blue, green, red.
					for(int rgb = 0; rgb < 3; rgb++)
						line[x * 3 + 2 - rgb] = (byte)(num[rgb] > 0 ? sum[rgb] / num[rgb] : 0);
				}
				Marshal.Copy(line, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), line.Length);
			}
			bmp.UnlockBits(bd);
			return true;
		}

		/// <summary>
		/// The colour of the mosaic at column x, row y: 0 red (both even), 2 blue (both odd),
		/// 1 green elsewhere.
		/// </summary>
		private static int BayerColor(int x, int y)
		{
			if( x % 2 == 0 && y % 2 == 0 )
				return 0;
			if( x % 2 == 1 && y % 2 == 1 )
				return 2;
			return 1;
		}

		/// <summary>
		/// Decodes image number imageNo (the first one when negative) of a .byr/.ifz file. With a
		/// negative width or height the bitmap keeps the image's own size, else it is scaled to
		/// width x height. A file that can't be read returns false and leaves bmp null.
		/// </summary>
		public static bool ImageFiletoBitmap(string fileName, out Bitmap bmp, int imageNo, int width, int height)
		{
			ImageFileInfo info = new ImageFileInfo();
			BayerMaster bm = new BayerMaster();

			bmp = null;
			switch(Path.GetExtension(fileName).ToLower())
			{
				case ".byr":
					info.type = IMAGE_TYPE.BYR;
					break;
				case ".ifz":
					info.type = IMAGE_TYPE.IFZ;
					break;
				case ".bmp":
					info.type = IMAGE_TYPE.BMP;
					break;
				case ".jpg":
					info.type = IMAGE_TYPE.JPG;
					break;
				case ".tif":
					info.type = IMAGE_TYPE.TIF;
					break;
				default:
					info.type = IMAGE_TYPE.UNKNOWN;
					break;
			}
			if( info.type != IMAGE_TYPE.BYR && info.type != IMAGE_TYPE.IFZ )
				return false;

			if( !MakeByrData(fileName, ref bm) )
				return false;
			info.image_num = bm.camno;

			if( imageNo < 0 )
				imageNo = 0;

			Bitmap raw;
			if( !ByrtoBmp(bm, out raw, imageNo) )
				return false;

			if( width < 0 || height < 0 )
				bmp = raw;
			else
			{
				bmp = new Bitmap(raw, width, height);
				raw.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Saves bmp to fileName in the given format. A failure throws, for the caller to show.
		/// </summary>
		public static bool savepicture(Bitmap bmp, string fileName, ImageFormat format)
		{
			bmp.Save(fileName, format);
			return true;
		}
	}
}
