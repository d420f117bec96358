// Stands in for FFImageLoading (ImageService and FFImageLoading.Work.TaskParameter): loads an image file into a
// stream. There is no image codec here: DownSample and the JPEG quality are recorded and the stream holds the
// file's own bytes.
using System;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public interface IImageService
    {
        TaskParameter LoadFile(string filepath);
    }

    public class ImageService : IImageService
    {
        static readonly Lazy<ImageService> _instance = new Lazy<ImageService>(() => new ImageService());
        public static IImageService Instance => _instance.Value;

        public TaskParameter LoadFile(string filepath) => new TaskParameter(filepath);
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        public TaskParameter(string path) { Path = path ?? throw new ArgumentNullException(nameof(path)); }
        public string Path { get; }
        public Tuple<int, int> DownSampleSize { get; private set; }
        public int JpegQuality { get; private set; }

        public TaskParameter DownSample(int width = 0, int height = 0)
        {
            DownSampleSize = Tuple.Create(width, height);
            return this;
        }

        public async Task<Stream> AsJPGStreamAsync(int quality = 90)
        {
            JpegQuality = quality;
            // Unlike FFImageLoading, there is no JPEG encoding or downsampling: the stream holds
            // the file's bytes.
            var bytes = await Task.Run(() => File.ReadAllBytes(Path)).ConfigureAwait(false);
            return new MemoryStream(bytes, writable: false);
        }
    }
}
