// Stand-in for the Android platform: BitmapFactory, Matrix and the bitmap calls that resize a photo. Nothing is decoded,
// scaled, rotated or drawn here: a bitmap keeps the encoded picture it was read from and its size (read from the
// JPEG's frame header), and compressing it writes that picture back.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>Reads the picture's size; with InJustDecodeBounds gives null, as Android does, else the bitmap.</summary>
        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            var data = File.ReadAllBytes(pathName);
            // The frame header (SOF0..SOF15 but DHT, JPG and DAC) has the height then the width after the precision byte.
            for (var i = 2; i + 9 <= data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
            {
                var marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    opts.OutHeight = data[i + 5] << 8 | data[i + 6];
                    opts.OutWidth = data[i + 7] << 8 | data[i + 8];
                    break;
                }
            }
            return Task.FromResult(opts.InJustDecodeBounds ? null : new Bitmap(data, opts.OutWidth, opts.OutHeight));
        }
    }

    public partial class Bitmap
    {
        private readonly byte[] encoded;

        internal Bitmap(byte[] encoded, int width, int height)
        {
            this.encoded = encoded;
            Width = width;
            Height = height;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap(source.encoded, width, height);

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(encoded, 0, encoded.Length);
            return Task.FromResult(true);
        }
    }

    public class Matrix : Java.Lang.Object
    {
        /// <summary>Bitmaps are not drawn here, so the transformation is not kept.</summary>
        public bool PostRotate(float degrees) => true;
    }
}
