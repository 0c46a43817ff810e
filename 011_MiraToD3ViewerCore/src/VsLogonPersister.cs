/*
 * Maps files to persister objects and holds the header layout of a binary image file.
 * FilePersisterFactory resolves a D3FileType from a file name and then creates an instance of that
 * type's PersisterType. It raises UnsupportedFileException when no type matches or no instance
 * results. FrnFileIO keeps fixed byte offsets and sizes for header fields and reads each field as
 * a Shift-JIS string by seeking from the start of the stream.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

namespace MiraTo.D3Viewer.Core
{
    public class FilePersisterFactory
    {
        public static IFilePersister GetInstance( D3FileType fileType )
        {
            // Activator.CreateInstance needs a public parameterless constructor on PersisterType.
            // The cast throws InvalidCastException if the type does not implement IFilePersister.
            IFilePersister filePersister = (IFilePersister) Activator.CreateInstance( fileType.PersisterType );
            if( filePersister == null ) throw new UnsupportedFileException();
            return filePersister;
        }

        public static IFilePersister GetInstance( string strFileName )
        {
            D3FileType fileType = D3FileType.GetByFileName( strFileName );

            // A name with no matching type throws here with the file name attached, before any
            // instance is created.
            if(fileType == null ) throw new UnsupportedFileException((string)null,strFileName);

            return GetInstance( fileType );
        }
    }

    internal class FileUtil
    {
    }

    internal class FrnFileIO
    {
        private static int VersionIndex = 5;
        private static int VersionSize = 1;

        private static int ImageTypeIndex = 416;
        private static int ImageTypeSize = 2;

        private static int WidthIndex = 16;
        private static int WidthSize = 5;

        private static int HeightIndex = 22;
        private static int HeightSize = 5;

        private static int CalibrationIndex = 32;
        private static int CalibrationSize1 = 21;

        private static int GCalibrationIndex1 = 72;
        private static int GCalibrationSize1 = 21;
        private static int GCalibrationIndex2 = 80;
        private static int GCalibrationIndex3 = 168;

        private static int HeightOffsetIndex = 136;

        private static int ExistMaxIndex = 460;
        private static int ExistMaxSize = 5;
        // *****************************
        // 今の所、calibraionの単位 XYすべてのuとGの単位は同単位とする
        // *****************************
        private static int CalibrationUnitIndex1 = 54;
        private static int CalibrationUnitIndex2 = 41;
        private static int GCalibrationUnitIndex1 = 94;
        private static int GCalibrationUnitIndex2 = 89;
        private static int CalibrationUnitSize1 = 15;
        private static int CalibrationUnitSize2 = 21;

        private static int ImageIndex = 512;


        private string ReadString(BinaryReader br, int offset, int size)
        {
            // Each read seeks from the beginning, so fields can be read in any order. Near the end
            // of the stream, ReadBytes returns fewer than size bytes and gives a shorter string.
            br.BaseStream.Seek(offset, SeekOrigin.Begin);
            byte[] bA = br.ReadBytes(size);
            return Encoding.GetEncoding("Shift-jis").GetString(bA);
        }

        private String ReadUnitString(BinaryReader br, int offset, int size)
        {
            return ReadString(br, offset, size);
        }
    }

    internal class FrnFileIODorveTra
    {
    }
}
