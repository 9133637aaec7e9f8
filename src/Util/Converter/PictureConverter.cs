using System;
using System.Windows.Forms;
using System.Drawing;
using stdole;
using System.Drawing.Imaging;

namespace PEOfficeAddIn.Util.Converter
{
    /// <summary>
    /// Summary description for PictureConverter.
    /// </summary>
    internal sealed class PictureConverter : AxHost
    {
        //There are NO instances of PictureConverter.
        //It only exists to reach the protected static picture conversion methods of AxHost.
        private PictureConverter() : base("")
        {
        }

        /// <summary>
        /// Convert a System.Drawing.Image to a stdole.IPictureDisp object which
        /// can be used through Interop.
        /// </summary>
        /// <param name="image">The image to convert.</param>
        /// <returns>The converted object.</returns>
        public static stdole.IPictureDisp ImageToIPictureDisp(Image image)
        {
            // The helper returns object. The cast throws if the result is not an IPictureDisp.
            return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
        }

        /// <summary>
        /// Convert a stdole.IPictureDisp object to a System.Drawing.Image object.
        /// </summary>
        /// <param name="pictureDisp">The PictureDisp object to convert.</param>
        /// <returns>The converted image.</returns>
        public static Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
        {
            // The static helper needs no instance; deriving from AxHost only grants access to the
            // protected method.
            return AxHost.GetPictureFromIPictureDisp(pictureDisp);
        }

        /// <summary>
        /// Convert a System.Drawing.Image to a stdole.IPicture object which
        /// can be used through Interop.
        /// </summary>
        /// <param name="image">The image to convert.</param>
        /// <returns>The converted object.</returns>
        public static stdole.IPicture ImageToIPicture(Image image)
        {
            // The same conversion as above, but it hands back IPicture instead of IPictureDisp.
            return (stdole.IPicture)AxHost.GetIPictureFromPicture(image);
        }

        /// <summary>
        /// Convert a stdole.IPicture object to a System.Drawing.Image object.
        /// </summary>
        /// <param name="picture">The picture object to convert.</param>
        /// <returns>The converted image.</returns>
        public static Image PictureToImage(stdole.IPicture picture)
        {
            return AxHost.GetPictureFromIPicture(picture);
        }

    }//class PictureConverter
}
