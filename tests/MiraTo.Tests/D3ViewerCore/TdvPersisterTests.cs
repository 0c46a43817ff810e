/*
 * Saves synthetic D3ViewerData to a TDV file with the internal persister and loads it back. The
 * tests check heights, row order, calibration, comment and mask, and expect an all-zero file to
 * fail. TempFolderTests gives each test a fresh folder, which Dispose deletes with everything in
 * it; the CSV and factory tests derive from it too.
 */
using System;
using System.Drawing;
using System.IO;
using MiraTo.D3Viewer.Core;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>A fresh folder in the temp path for each test, deleted after it.</summary>
	public abstract class TempFolderTests : IDisposable
	{
		/// <summary>
		/// Set once in the constructor; derived tests build all their file paths under it.
		/// </summary>
		protected readonly string m_dir;

		protected TempFolderTests(string prefix)
		{
			// A GUID keeps the folders of different test instances apart, and the prefix tells the
			// test classes apart.
			m_dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_dir);
		}

		public void Dispose()
		{
			// The delete is recursive, so files a test leaves behind go with the folder.
			Directory.Delete(m_dir, true);
		}
	}

	public class TdvPersisterTests : TempFolderTests
	{
		public TdvPersisterTests() : base("p011-tdv-")
		{
		}

		/// <summary>The persister is internal: it is reached as the file-type table does, by type.</summary>
		private static IFilePersister CreateTdvPersister()
		{
			Type type = typeof(IFilePersister).Assembly.GetType("MiraTo.D3Viewer.Core.TdvFilePersister", true);
			// Passing true lets Activator use a non-public parameterless constructor.
			return (IFilePersister)Activator.CreateInstance(type, true);
		}

		private static D3ViewerData CreateData(int width, int height)
		{
			D3ViewerData data = new D3ViewerData(new Size(width, height));
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Height 1000 * y + 7 * x makes every pixel distinct: (4, 2) is 2028 and (1,
					// 0) is 7. A swapped row or column therefore changes the values read back.
					data.ModelData.HeightData.SetHeight(1000 * y + 7 * x, x, y);
				}
			}
			return data;
		}

		private D3ViewerData SaveAndLoad(D3ViewerData data)
		{
			// Reusing the same name is fine because every test has its own folder.
			string fileName = Path.Combine(m_dir, "data.tdv");
			IFilePersister persister = CreateTdvPersister();
			persister.Save(fileName, data);
			FileLoadParameter parameter = new FileLoadParameter();
			parameter.D2ImageSize = new Size(64, 64);
			parameter.D3TextureImageSize = 64;
			return persister.Load(fileName, parameter);
		}

		[Fact]
		public void SavedFileLoadsBackHeightsCalibrationAndComment()
		{
			D3ViewerData data = CreateData(5, 3);
			data.ModelData.Comment = "sample";
			data.ModelData.Calibration = 0.25;
			data.ModelData.GCalibration = 2.5;

			D3ViewerData loaded = SaveAndLoad(data);

			Assert.Equal(5, loaded.ModelData.ImageWidth);
			Assert.Equal(3, loaded.ModelData.ImageHeight);
			// Rows are stored bottom-up in the file; a row swap on either side would show here.
			Assert.Equal(2000 + 28, loaded.ModelData.HeightData.GetHeight(4, 2));
			Assert.Equal(7, loaded.ModelData.HeightData.GetHeight(1, 0));
			Assert.Equal("sample", loaded.ModelData.Comment);
			Assert.Equal(0.25, loaded.ModelData.Calibration);
			Assert.Equal(2.5, loaded.ModelData.GCalibration);
		}

		[Fact]
		public void MaskIsWrittenAsVersion4AndReadBackBitByBit()
		{
			D3ViewerData data = CreateData(10, 2);
			MaskData mask = new MaskData(10, 2, true);
			mask.SetValue(0, 0, false);
			mask.SetValue(9, 1, false);
			data.ModelData.MaskData = mask;

			D3ViewerData loaded = SaveAndLoad(data);

			MaskData loadedMask = loaded.ModelData.MaskData;
			Assert.NotNull(loadedMask);
			Assert.False(loadedMask.GetValue(0, 0));
			Assert.True(loadedMask.GetValue(1, 0));
			Assert.True(loadedMask.GetValue(8, 1));
			Assert.False(loadedMask.GetValue(9, 1));
			// 1000 * 1 + 7 * 1 = 1007; the heights still read back correctly when a mask is stored
			// with them.
			Assert.Equal(1007, loaded.ModelData.HeightData.GetHeight(1, 1));
		}

		[Fact]
		public void UnknownVersionIsRejected()
		{
			string fileName = Path.Combine(m_dir, "bad.tdv");
			File.WriteAllBytes(fileName, new byte[512]);
			FileLoadParameter parameter = new FileLoadParameter();
			// Only failure is required, not any particular exception type.
			Assert.ThrowsAny<Exception>(() => CreateTdvPersister().Load(fileName, parameter));
		}
	}
}
