// Stand-in for Xam.Plugin.Media (the camera and the photo library): there is no camera or library here, so taking or
// picking a photo hands back a picture file, a small blank JPEG written into the data folder (GARTEBEX_DATA, else
// <temp>/gartebex), and says so.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new IMedia();
    }

    public class IMedia
    {
        /// <summary>An 8×8 white baseline JPEG.</summary>
        private static readonly byte[] BlankJpeg = Convert.FromBase64String(
            "/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAAIAAgBAREA" +
            "/8QAFAABAAAAAAAAAAAAAAAAAAAACv/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8Afw//2Q==");

        /// <summary>
        /// Always true here, while the plugin reports whether the device has a camera.
        /// </summary>
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) => Photo("camera", token);

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default) => Photo("library", token);

        /// <summary>
        /// The options are ignored: the result is always the same blank picture, never resized and
        /// never null, while the plugin resizes by PhotoSize and gives null when the user cancels.
        /// </summary>
        private static Task<MediaFile> Photo(string source, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var data = Environment.GetEnvironmentVariable("GARTEBEX_DATA");
            var folder = Path.Combine(string.IsNullOrEmpty(data) ? Path.Combine(Path.GetTempPath(), "gartebex") : data, "Pictures");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, $"IMG_{DateTime.Now:yyyyMMdd_HHmmssfff}.jpg");
            File.WriteAllBytes(path, BlankJpeg);
            Console.Out.WriteLine($"[media] {source}: {path}");
            return Task.FromResult(new MediaFile(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear,
        Front
    }

    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public bool RotateImage { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }
}
