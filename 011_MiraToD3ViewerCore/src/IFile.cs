/*
 * Three contracts: reading D3ViewerData from a BinaryReader at given 2D image and texture sizes,
 * writing it to a BinaryWriter, and loading a temp file.
 */
using System.Drawing;
using System.IO;

namespace MiraTo.D3Viewer.Core
{
    public interface ITDVReader
    {
        D3ViewerData Read(BinaryReader br, Size d2ImageSize, int d3TextureSize);
    }

    public interface ITDVWriter
    {
        void Write(BinaryWriter bw, D3ViewerData data);
    }

    public interface ITdrFilePersister
    {
        D3ViewerData LoadTempFileData(string strFileName, IFileLoadParameter parameter);
    }
}
