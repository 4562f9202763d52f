// Stand-in for the Plugin.Media.Abstractions options types: where a capture is stored and how a
// photo is taken or picked.
using System;

namespace Plugin.Media.Abstractions
{
    public class StoreMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public int CompressionQuality { get; set; }

        public bool SaveToAlbum { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public CameraDevice DefaultCamera { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public TimeSpan DesiredLength { get; set; }
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; }

        public PhotoSize PhotoSize { get; set; }
    }

    public enum PhotoSize
    {
        Full,
        Medium
    }

    public enum CameraDevice
    {
        Rear
    }
}
