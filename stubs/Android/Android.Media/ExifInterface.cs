// Stand-in for the Android platform: Android.Media.ExifInterface, reading a JPEG's EXIF orientation tag (IFD0) from its file.
using System;
using System.IO;

namespace Android.Media
{
    /// <summary>
    /// Android also lists the flipped values 2, 4, 5 and 7.
    /// </summary>
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private int? orientation;

        public ExifInterface(string filename)
        {
            var data = File.ReadAllBytes(filename);
            // The segments after SOI, up to the picture data: APP1 "Exif\0\0" holds a TIFF header and IFD0.
            for (var i = 2; i + 4 <= data.Length && data[i] == 0xFF && data[i + 1] != 0xDA; i += 2 + (data[i + 2] << 8 | data[i + 3]))
            {
                if (data[i + 1] != 0xE1 || i + 10 > data.Length || System.Text.Encoding.ASCII.GetString(data, i + 4, 4) != "Exif")
                    continue;
                var tiff = i + 10;
                var big = data[tiff] == 'M';
                int Read(int at, int size) => big ? (size == 2 ? data[at] << 8 | data[at + 1] : data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3])
                    : (size == 2 ? data[at] | data[at + 1] << 8 : data[at] | data[at + 1] << 8 | data[at + 2] << 16 | data[at + 3] << 24);
                var ifd = tiff + Read(tiff + 4, 4);
                for (var n = 0; n < Read(ifd, 2); n++)
                {
                    var entry = ifd + 2 + 12 * n;
                    if (Read(entry, 2) == 0x0112)
                        orientation = Read(entry + 8, 2);
                }
            }
        }

        /// <summary>
        /// Every tag but orientation gives defaultValue here, while Android reads each tag it
        /// supports.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation.HasValue ? orientation.Value : defaultValue;
    }
}
