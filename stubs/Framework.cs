// Stand-in for the pieces of the .NET Micro Framework that the program calls: Debug, Bitmap,
// ResourceUtility, Color and Colors, Utility.Piezo (the board's buzzer), RemovableMedia and its
// volume. Debug output and tones go to the board's console (standard output).
using System.Resources;

namespace Microsoft.SPOT
{
    public static class Debug
    {
        public static void Print(string text)
        {
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// An image made from a resource's bytes: a Windows bitmap file, uncompressed, 24 bits a pixel.
    /// </summary>
    public class Bitmap
    {
        private readonly byte[] _data;

        public Bitmap(byte[] data, string resourceName)
        {
            _data = data;
            ResourceName = resourceName;
        }

        /// <summary>The name of the resource the image came from.</summary>
        public string ResourceName { get; }
        public Presentation.Media.Color TransparentColor { get; private set; }
        public int Width => BitConverter.ToInt32(_data, 18);
        public int Height => Math.Abs(BitConverter.ToInt32(_data, 22));

        public Presentation.Media.Color GetPixel(int x, int y)
        {
            int stride = (Width * 3 + 3) / 4 * 4;
            int row = BitConverter.ToInt32(_data, 22) > 0 ? Height - 1 - y : y;
            int at = BitConverter.ToInt32(_data, 10) + row * stride + x * 3;
            // Stored blue, green, red; the framework's colours read 0xBBGGRR.
            return (Presentation.Media.Color)(_data[at + 2] | _data[at + 1] << 8 | _data[at] << 16);
        }

        public void MakeTransparent(Presentation.Media.Color color)
        {
            TransparentColor = color;
        }
    }

    public static class ResourceUtility
    {
        /// <summary>
        /// The entry named by the id; image bytes become a Bitmap.
        /// </summary>
        public static object GetObject(ResourceManager resourceManager, Enum id)
        {
            object entry = resourceManager.GetObject(id.ToString());
            return entry is byte[] bytes ? new Bitmap(bytes, id.ToString()) : entry;
        }
    }
}

namespace Microsoft.SPOT.Presentation.Media
{
    public enum Color : uint
    {
    }

    public static class Colors
    {
        public const Color Black = (Color)0x000000;
        public const Color White = (Color)0xFFFFFF;
        public const Color LightGray = (Color)0xD3D3D3;
    }
}

namespace Microsoft.SPOT.Hardware
{
    public static class Utility
    {
        /// <summary>
        /// Sounds the buzzer: the tone is printed and lasts its length.
        /// </summary>
        public static void Piezo(uint frequency, uint milliseconds)
        {
            Console.WriteLine("piezo " + frequency + " Hz " + milliseconds + " ms");
            Thread.Sleep((int)milliseconds);
        }
    }
}

namespace Microsoft.SPOT.IO
{
    public class VolumeInfo
    {
        internal VolumeInfo(string folder)
        {
            RootDirectory = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder));
            IsFormatted = Directory.Exists(RootDirectory);
        }

        /// <summary>The drive's file system: a folder of this machine, by its full path.</summary>
        public string RootDirectory { get; }
        /// <summary>A drive whose folder does not exist has no file system.</summary>
        public bool IsFormatted { get; }
    }

    public class MediaEventArgs : EventArgs
    {
        internal MediaEventArgs(VolumeInfo volume)
        {
            Volume = volume;
        }

        public VolumeInfo Volume { get; }
    }

    public static class RemovableMedia
    {
        public static event EventHandler<MediaEventArgs> Insert;
        public static event EventHandler<MediaEventArgs> Eject;

        internal static void RaiseInsert(VolumeInfo volume)
        {
            Insert?.Invoke(null, new MediaEventArgs(volume));
        }

        internal static void RaiseEject(VolumeInfo volume)
        {
            Eject?.Invoke(null, new MediaEventArgs(volume));
        }
    }
}
