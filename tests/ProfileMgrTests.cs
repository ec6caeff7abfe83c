/*
 * Checks how ProfileMgr reads and writes a settings file, using a fresh file for each test: key
 * and section names are matched regardless of case, missing or non-numeric values fall back to
 * defaults, keys, sections and the whole file can be deleted, and rewrites stay stable.
 */
using System.IO;
using System.Collections.Specialized;
using Xunit;

namespace ByrToBmp.Tests
{
	public class ProfileMgrTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder and file.
		/// </summary>
		ProfileMgr pm = new ProfileMgr();
		string ini = Path.Combine(RawFile.NewFolder(), "t.ini");

		[Fact]
		public void KeysAndSectionsAreWrittenReadAndDeleted()
		{
			Assert.True(pm.WritePrivateProfileString("A", "x", "1", ini));
			// The key is written as x and read as X, so key names match regardless of case;
			// section names do too, as the write under a shows.
			Assert.Equal("1", pm.GetPrivateProfileString("A", "X", "-", ini));

			// Into the existing section, then a value replaced.
			Assert.True(pm.WritePrivateProfileString("A", "y", "2", ini));
			Assert.True(pm.WritePrivateProfileString("a", "x", "3", ini));
			Assert.Equal("3", pm.GetPrivateProfileString("A", "x", "-", ini));
			Assert.Equal(2, pm.GetPrivateProfileInt("A", "y", 0, ini));

			// A missing key, a missing file and a non-number fall to the default.
			pm.WritePrivateProfileString("A", "n", "12abc", ini);
			Assert.Equal("-", pm.GetPrivateProfileString("A", "z", "-", ini));
			Assert.Equal("-", pm.GetPrivateProfileString("A", "x", "-", ini + ".none"));
			// 12abc isn't a whole number, so the integer read falls back to the default 7.
			Assert.Equal(7, pm.GetPrivateProfileInt("A", "n", 7, ini));

			StringCollection section = new StringCollection();
			Assert.True(pm.GetPrivateProfileSection("A", ref section, ini));
			// Keys x, y and n make three entries, each kept as key=value.
			Assert.Equal(3, section.Count);
			Assert.True(section.Contains("x=3"));

			Assert.True(pm.DeletePrivateProfileKey("A", "y", ini));
			Assert.Equal(0, pm.GetPrivateProfileInt("A", "y", 0, ini));
			Assert.Equal("3", pm.GetPrivateProfileString("A", "x", "-", ini));

			pm.WritePrivateProfileString("B", "z", "5", ini);
			Assert.True(pm.DeletePrivateProfileSection("A", ini));
			Assert.Equal("-", pm.GetPrivateProfileString("A", "x", "-", ini));
			Assert.Equal("5", pm.GetPrivateProfileString("B", "z", "-", ini));

			Assert.True(pm.DeleteAllPrivateProfileSection(ini));
			Assert.Equal("-", pm.GetPrivateProfileString("B", "z", "-", ini));
		}

		[Fact]
		public void AppendedSectionsAndRewritesStayReadable()
		{
			pm.WritePrivateProfileString("SAVEIMAGE", "FORMAT", "jpg", ini);
			pm.WritePrivateProfileString("THUMBNAIL", "DISPIMG", "3", ini);
			Assert.Equal(3, pm.GetPrivateProfileInt("THUMBNAIL", "DISPIMG", 1, ini));
			Assert.Equal("jpg", pm.GetPrivateProfileString("SAVEIMAGE", "FORMAT", "bmp", ini));

			pm.WritePrivateProfileString("SAVEIMAGE", "FORMAT", "tif", ini);
			byte[] once = File.ReadAllBytes(ini);
			pm.WritePrivateProfileString("SAVEIMAGE", "FORMAT", "tif", ini);
			// Writing the value a key already holds leaves the file the same, byte for byte.
			Assert.Equal(once, File.ReadAllBytes(ini));
			Assert.Equal(3, pm.GetPrivateProfileInt("THUMBNAIL", "DISPIMG", 1, ini));
		}
	}
}
