/*
 * Checks FiltLibIF end to end through files that RawFile writes: reading one or several images,
 * the decoding rule on a flat colour and on a 3 x 3 image with known samples, refusal of short,
 * empty, zero-width and missing files, and the choice of image and size in ImageFiletoBitmap.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace ByrToBmp.Tests
{
	public class FiltLibIFTests
	{
		/// <summary>
		/// Writes one image into a fresh folder and decodes it, failing the test if either the read
		/// or the decode fails.
		/// </summary>
		static Bitmap Decode(byte[] image)
		{
			string file = RawFile.Write(Path.Combine(RawFile.NewFolder(), "a.byr"), image);
			FiltLibIF.BayerMaster bm = new FiltLibIF.BayerMaster();
			Bitmap bmp;
			Assert.True(FiltLibIF.MakeByrData(file, ref bm));
			Assert.True(FiltLibIF.ByrtoBmp(bm, out bmp, 0));
			return bmp;
		}

		[Fact]
		public void MosaicDecodesByTheNeighbourRule()
		{
			// A flat mosaic decodes to the same colour everywhere, edges included, since every
			// neighbour of one colour holds the same sample.
			Bitmap flat = Decode(RawFile.Flat(5, 4, 200, 100, 50));
			Assert.Equal(PixelFormat.Format24bppRgb, flat.PixelFormat);
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 5; x++)
					Assert.Equal(Color.FromArgb(200, 100, 50), flat.GetPixel(x, y));

			// R G R / G B G / R G R, all samples different.
			Bitmap known = Decode(RawFile.Image(3, 3, new byte[] { 10, 100, 20, 110, 200, 120, 30, 131, 41 }));
			// Red pixel (0,0): green is the mean of 100 and 110, and blue is the lone diagonal
			// sample 200.
			Assert.Equal(Color.FromArgb(10, 105, 200), known.GetPixel(0, 0));
			Assert.Equal(Color.FromArgb(15, 100, 200), known.GetPixel(1, 0));
			Assert.Equal(Color.FromArgb(20, 110, 200), known.GetPixel(0, 1));
			// Blue pixel (1,1): red is (10 + 20 + 30 + 41) / 4 = 25 and green is (100 + 110 + 120
			// + 131) / 4 = 115, both rounded down.
			Assert.Equal(Color.FromArgb(25, 115, 200), known.GetPixel(1, 1));
			// Means are rounded down: green (120 + 131) / 2.
			Assert.Equal(Color.FromArgb(41, 125, 200), known.GetPixel(2, 2));

			// A lone pixel has no neighbours: its other colours are 0.
			Assert.Equal(Color.FromArgb(77, 0, 0), Decode(RawFile.Image(1, 1, new byte[] { 77 })).GetPixel(0, 0));
		}

		[Fact]
		public void FileOfTwoImagesReadsBoth()
		{
			string file = RawFile.Write(Path.Combine(RawFile.NewFolder(), "two.ifz"),
				RawFile.Flat(4, 2, 1, 2, 3), RawFile.Flat(3, 5, 1, 2, 3));
			FiltLibIF.BayerMaster bm = new FiltLibIF.BayerMaster();
			Bitmap second;

			Assert.True(FiltLibIF.MakeByrData(file, ref bm));
			Assert.Equal(2, bm.camno);
			Assert.True(FiltLibIF.ByrtoBmp(bm, out second, 1));
			Assert.Equal(new Size(3, 5), second.Size);
			// Image numbers run from 0 to camno - 1, so index 2 is refused and the out bitmap is
			// left null.
			Assert.False(FiltLibIF.ByrtoBmp(bm, out second, 2));
			Assert.Null(second);
		}

		[Fact]
		public void UnreadableFilesAreRefused()
		{
			string dir = RawFile.NewFolder();
			byte[] full = RawFile.Flat(4, 4, 1, 2, 3);
			byte[] shortImage = new byte[full.Length - 1];
			System.Array.Copy(full, shortImage, shortImage.Length);
			// short lacks its last sample, zero holds an image count of 0, nowidth has width 0 and
			// missing doesn't exist.
			string[] files = {
				RawFile.Write(Path.Combine(dir, "short.byr"), shortImage),
				RawFile.Write(Path.Combine(dir, "zero.byr")),
				RawFile.Write(Path.Combine(dir, "nowidth.byr"), RawFile.Image(0, 4, new byte[0])),
				Path.Combine(dir, "missing.byr"),
			};

			foreach (string file in files)
			{
				FiltLibIF.BayerMaster bm = new FiltLibIF.BayerMaster();
				Bitmap bmp;
				Assert.False(FiltLibIF.MakeByrData(file, ref bm), file);
				Assert.Equal(0, bm.camno);
				Assert.False(FiltLibIF.ImageFiletoBitmap(file, out bmp, -1, -1, -1));
				Assert.Null(bmp);
			}
		}

		[Fact]
		public void ImageFiletoBitmapPicksTheImageAndSize()
		{
			string file = RawFile.Write(Path.Combine(RawFile.NewFolder(), "a.byr"),
				RawFile.Flat(8, 6, 200, 100, 50), RawFile.Flat(4, 4, 10, 20, 30));
			Bitmap bmp;

			Assert.True(FiltLibIF.ImageFiletoBitmap(file, out bmp, -1, -1, -1));
			Assert.Equal(new Size(8, 6), bmp.Size);
			Assert.True(FiltLibIF.ImageFiletoBitmap(file, out bmp, 1, -1, -1));
			Assert.Equal(Color.FromArgb(10, 20, 30), bmp.GetPixel(1, 1));
			Assert.True(FiltLibIF.ImageFiletoBitmap(file, out bmp, 0, 16, 12));
			Assert.Equal(new Size(16, 12), bmp.Size);
			// Scaling 8 x 6 to 16 x 12 may blend samples, so the centre pixel is only checked to
			// within 2 per channel.
			RawFile.AssertColor(Color.FromArgb(200, 100, 50), bmp.GetPixel(8, 6), 2);
		}
	}
}
