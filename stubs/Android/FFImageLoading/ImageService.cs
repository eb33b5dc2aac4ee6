// Stand-in for FFImageLoading (Xamarin image loading): ImageService builds a load (an address, a file or a compiled
// resource, with downsampling, transformations, retries and a loading placeholder) and Into shows it in an image view. Nothing
// is fetched or decoded here: each load is recorded (ImageService.Instance.Requests) and the image view shows what was
// asked for (ImageView.Source): a compiled resource that the app has is shown as that drawable.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Widget;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public partial class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>Stand-in hook: the loads put into image views, oldest first.</summary>
        public List<TaskParameter> Requests { get; } = new List<TaskParameter>();

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new TaskParameter(this, ImageSource.Url, url);

        public TaskParameter LoadCompiledResource(string resourceName) => new TaskParameter(this, ImageSource.CompiledResource, resourceName);
    }

    public static partial class TaskParameterPlatformExtensions
    {
        /// <summary>Shows the image in the view: a compiled resource the app has as its drawable, an address or file as
        /// itself; a load with nothing to load leaves the loading placeholder, if any.</summary>
        public static void Into(this TaskParameter parameters, ImageView imageView)
        {
            parameters.Service.Requests.Add(parameters);
            var (source, path) = string.IsNullOrEmpty(parameters.Path)
                ? (parameters.LoadingPlaceholderSource, parameters.LoadingPlaceholderPath)
                : (parameters.Source, parameters.Path);
            if (string.IsNullOrEmpty(path))
                return;
            imageView.ShowLoaded(path, source == ImageSource.CompiledResource ? ResourceTable.IdOf("Drawable", path) : 0);
        }
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource
    {
        Filepath,
        Url,
        ApplicationBundle,
        CompiledResource,
        Stream,
        EmbeddedResource
    }

    public partial interface ITransformation
    {
        string Key { get; }
    }

    /// <summary>One image load as built up by its calls.</summary>
    public partial class TaskParameter
    {
        internal TaskParameter(ImageService service, ImageSource source, string path)
        {
            Service = service;
            Source = source;
            Path = path;
        }

        internal ImageService Service { get; }

        public ImageSource Source { get; }
        public string Path { get; }
        public int DownSampleWidth { get; private set; }
        public int DownSampleHeight { get; private set; }
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
        public int RetryCount { get; private set; }
        public int RetryDelayInMs { get; private set; }
        public string LoadingPlaceholderPath { get; private set; }
        public ImageSource LoadingPlaceholderSource { get; private set; }

        public TaskParameter DownSampleInDip(int width = 0, int height = 0)
        {
            (DownSampleWidth, DownSampleHeight) = (width, height);
            return this;
        }

        public TaskParameter Transform(ITransformation transformation)
        {
            Transformations.Add(transformation);
            return this;
        }

        public TaskParameter Retry(int retryCount = 0, int retryDelayInMs = 0)
        {
            (RetryCount, RetryDelayInMs) = (retryCount, retryDelayInMs);
            return this;
        }

        public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.Filepath)
        {
            (LoadingPlaceholderPath, LoadingPlaceholderSource) = (path, source);
            return this;
        }
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>Crops the image to a circle.</summary>
    public partial class CircleTransformation : Work.ITransformation
    {
        public string Key => "CircleTransformation";
    }
}
