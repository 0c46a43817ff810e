/*
 * Saves a given image to a file in BMP or JPEG format, chosen from the file name's extension.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;

namespace MiraTo.M3DApp.Common.FileIO
{
    public class ImageFile
    {
        /// <summary>
        /// This class never disposes the image.
        /// </summary>
        private Image image = null;

        public ImageFile( Image _image )
        {
            this.image = _image;
        }

        public void Save( string _fileName )
        {
            ImageFormat format = null;

            string suffix = GetSuffix( _fileName );

            // The suffix is compared in lower case, so "Photo.JPG" saves as JPEG; any other
            // extension, such as png, saves as BMP.
            switch( suffix.ToLower() )
            {
                case Suffix_Bmp:
                    format = ImageFormat.Bmp;
                    break;
                case Suffix_Jpg:
                case Suffix_Jpe:
                case Suffix_Jpeg:
                    format = ImageFormat.Jpeg;
                    break;
                default:
                    format = ImageFormat.Bmp;
                    break;
            }
            this.image.Save( _fileName,format );
         }

        
        private static string GetSuffix( string _fileName )
        {
            // Takes the text after the last dot. A name with no dot yields the whole name, which
            // then falls to the BMP default.
            string[] fileElements = _fileName.Split( '.' );

            return fileElements[fileElements.Length - 1];
        }

        private const string Suffix_Bmp = "bmp";
        private const string Suffix_Jpg = "jpg";
        private const string Suffix_Jpe = "jpe";
        private const string Suffix_Jpeg = "jpeg";
    }
}
