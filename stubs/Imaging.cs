// Stands in for the Atalasoft imaging library: JPEG decoding, Exif parsing and LZW TIFF writing,
// handed on to SixLabors.ImageSharp.
using System;
using System.Collections.Generic;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;

namespace Atalasoft.Imaging
{
    public class AtalaImage : IDisposable
    {
        public AtalaImage() { }
        public AtalaImage(Stream stream) { Image = SixLabors.ImageSharp.Image.Load(stream); }

        internal Image Image { get; }

        public void Dispose() { Image?.Dispose(); }
    }
}

namespace Atalasoft.Imaging.Metadata
{
    public class ExifCollection
    {
        internal ExifCollection(ExifProfile profile) { Profile = profile; }
        internal ExifProfile Profile { get; }
    }

    public class ExifParser
    {
        /// <summary>
        /// Reads the image's Exif tags and leaves the stream where it was.
        /// </summary>
        public ExifCollection ParseFromImage(Stream stream)
        {
            long position = stream.Position;
            IImageInfo info = SixLabors.ImageSharp.Image.Identify(stream);
            stream.Position = position;
            return new ExifCollection(info.Metadata.ExifProfile);
        }
    }
}

namespace Atalasoft.Imaging.Codec.Tiff
{
    /// <summary>
    /// The values are TIFF's own compression codes.
    /// </summary>
    public enum TiffCompression { Lzw = 5 }

    public class TiffDirectory
    {
        public TiffDirectory(AtalaImage image, TiffCompression compression)
        {
            Image = image;
            Compression = compression;
        }

        internal AtalaImage Image { get; }
        internal TiffCompression Compression { get; }
        public Metadata.ExifCollection ExifTags { get; set; }
    }

    public class TiffFile
    {
        public List<TiffDirectory> Images { get; } = new List<TiffDirectory>();

        /// <summary>
        /// Writes the first directory as a one-page TIFF.
        /// </summary>
        public void Save(Stream stream)
        {
            TiffDirectory page = Images[0];
            Image image = page.Image.Image;
            image.Frames.RootFrame.Metadata.ExifProfile = page.ExifTags?.Profile;
            image.SaveAsTiff(stream, new TiffEncoder { Compression = (SixLabors.ImageSharp.Formats.Tiff.Constants.TiffCompression)page.Compression });
        }
    }
}
