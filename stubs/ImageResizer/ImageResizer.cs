// Replacement for the ImageResizer package (not served here): working resizing through
// System.Drawing (ImageBuilder.Current.Build with ResizeSettings).
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ImageResizer
{
    /// <summary>How the image is fitted into the requested box.</summary>
    public enum FitMode
    {
        None,
        Max,
        Pad,
        Crop,
        Stretch
    }

    /// <summary>What to do with an image: size, fit, output format and quality.</summary>
    public class ResizeSettings : NameValueCollection
    {
        public ResizeSettings() { }

        /// <summary>Reads settings written as a query string, e.g. "maxwidth=200&amp;format=jpg".</summary>
        public ResizeSettings(string queryString)
        {
            foreach (string pair in (queryString ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                this[Uri.UnescapeDataString(parts[0]).ToLowerInvariant()] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
        }

        public ResizeSettings(int width, int height, FitMode mode, string format)
        {
            Width = width;
            Height = height;
            Mode = mode;
            if (format != null) Format = format;
        }

        private int GetInt(string key) => int.TryParse(this[key], out int value) ? value : -1;

        private void SetInt(string key, int value) { if (value < 0) Remove(key); else this[key] = value.ToString(); }

        public int Width { get => GetInt("width"); set => SetInt("width", value); }
        public int Height { get => GetInt("height"); set => SetInt("height", value); }
        public int MaxWidth { get => GetInt("maxwidth"); set => SetInt("maxwidth", value); }
        public int MaxHeight { get => GetInt("maxheight"); set => SetInt("maxheight", value); }
        public int Quality { get => GetInt("quality"); set => SetInt("quality", value); }
        public string Format { get => this["format"]; set => this["format"] = value; }

        public FitMode Mode
        {
            get => Enum.TryParse(this["mode"], true, out FitMode mode) ? mode : FitMode.None;
            set => this["mode"] = value.ToString().ToLowerInvariant();
        }
    }

    /// <summary>Builds resized images.</summary>
    public class ImageBuilder
    {
        private static readonly ImageBuilder _current = new ImageBuilder();

        public static ImageBuilder Current => _current;

        /// <summary>
        /// Reads the source (a file path, stream, byte array or Image), resizes it as the settings say and
        /// writes it to the destination (a file path or stream).
        /// </summary>
        public void Build(object source, object dest, ResizeSettings settings)
        {
            Build(source, dest, settings, true);
        }

        public void Build(object source, object dest, ResizeSettings settings, bool disposeSource)
        {
            settings = settings ?? new ResizeSettings();
            Image input = LoadImage(source, out bool ownsInput);
            try
            {
                using (Bitmap output = Resize(input, settings))
                {
                    ImageFormat format = GetFormat(settings.Format, input.RawFormat, dest as string);
                    Save(output, dest, format, settings.Quality);
                }
            }
            finally
            {
                if (ownsInput || disposeSource) input.Dispose();
                if (disposeSource && source is Stream stream) stream.Dispose();
            }
        }

        /// <summary>Resizes the source and returns the new bitmap.</summary>
        public Bitmap Build(object source, ResizeSettings settings)
        {
            Image input = LoadImage(source, out bool ownsInput);
            try { return Resize(input, settings ?? new ResizeSettings()); }
            finally { if (ownsInput) input.Dispose(); }
        }

        private static Image LoadImage(object source, out bool owns)
        {
            owns = true;
            switch (source)
            {
                case string path:
                    using (var file = File.OpenRead(path))
                        return new Bitmap(Image.FromStream(file));
                case byte[] bytes:
                    using (var memory = new MemoryStream(bytes))
                        return new Bitmap(Image.FromStream(memory));
                case Stream stream:
                    return Image.FromStream(stream);
                case Image image:
                    owns = false;
                    return image;
                default:
                    throw new ArgumentException("Unsupported image source: " + (source?.GetType().Name ?? "null"), nameof(source));
            }
        }

        /// <summary>
        /// Only width, height, maxwidth, maxheight and mode shape the picture here; keys such as
        /// anchor, bgcolor, scale or rotate stay in the collection but are never read, unlike
        /// ImageResizer, which applies them.
        /// </summary>
        private static Bitmap Resize(Image input, ResizeSettings settings)
        {
            int srcW = input.Width, srcH = input.Height;
            int boxW = settings.Width > 0 ? settings.Width : settings.MaxWidth;
            int boxH = settings.Height > 0 ? settings.Height : settings.MaxHeight;
            bool onlyShrink = settings.Width <= 0 && settings.Height <= 0;
            FitMode mode = settings.Mode == FitMode.None ? FitMode.Max : settings.Mode;

            if (boxW <= 0 && boxH <= 0) { boxW = srcW; boxH = srcH; }
            else if (boxW <= 0) boxW = (int)Math.Round(srcW * (double)boxH / srcH);
            else if (boxH <= 0) boxH = (int)Math.Round(srcH * (double)boxW / srcW);

            double scale = Math.Min((double)boxW / srcW, (double)boxH / srcH);
            if (mode == FitMode.Crop) scale = Math.Max((double)boxW / srcW, (double)boxH / srcH);
            // The scale is capped at 1 only when neither width nor height is set, so this stub
            // enlarges smaller sources: width=800 on a 400-pixel-wide source gives scale 2 and an
            // 800-pixel-wide result. ImageResizer by default (scale=down) never upscales unless
            // scale=both is given.
            if (onlyShrink && scale > 1) scale = 1;

            int drawW = Math.Max(1, (int)Math.Round(srcW * scale));
            int drawH = Math.Max(1, (int)Math.Round(srcH * scale));
            int canvasW = drawW, canvasH = drawH;
            if (mode == FitMode.Stretch) { canvasW = drawW = Math.Max(1, boxW); canvasH = drawH = Math.Max(1, boxH); }
            else if (mode == FitMode.Pad || mode == FitMode.Crop) { canvasW = Math.Max(1, boxW); canvasH = Math.Max(1, boxH); }

            var output = new Bitmap(canvasW, canvasH, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(output))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                // Padding is always white here, because bgcolor is never read.
                if (mode == FitMode.Pad) g.Clear(Color.White);
                g.DrawImage(input, (canvasW - drawW) / 2, (canvasH - drawH) / 2, drawW, drawH);
            }
            return output;
        }

        private static ImageFormat GetFormat(string format, ImageFormat sourceFormat, string destPath)
        {
            string name = (format ?? (destPath != null ? Path.GetExtension(destPath).TrimStart('.') : "")).ToLowerInvariant();
            switch (name)
            {
                case "jpg":
                case "jpeg": return ImageFormat.Jpeg;
                case "png": return ImageFormat.Png;
                case "gif": return ImageFormat.Gif;
                case "bmp": return ImageFormat.Bmp;
                case "tif":
                case "tiff": return ImageFormat.Tiff;
                default: return sourceFormat.Guid == ImageFormat.Png.Guid || sourceFormat.Guid == ImageFormat.Gif.Guid ? ImageFormat.Png : ImageFormat.Jpeg;
            }
        }

        private static void Save(Bitmap output, object dest, ImageFormat format, int quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == format.Guid);
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)(quality > 0 ? Math.Min(quality, 100) : 90));
            switch (dest)
            {
                case string path:
                    if (codec != null) output.Save(path, codec, parameters); else output.Save(path, format);
                    break;
                case Stream stream:
                    if (codec != null) output.Save(stream, codec, parameters); else output.Save(stream, format);
                    break;
                default:
                    throw new ArgumentException("Unsupported image destination: " + (dest?.GetType().Name ?? "null"), nameof(dest));
            }
        }
    }
}

namespace ImageResizer.Util
{
    /// <summary>Helpers for file paths.</summary>
    public static class PathUtils
    {
        /// <summary>The extension of a path or URL, without the dot.</summary>
        public static string GetExtension(string path)
        {
            string clean = (path ?? "").Split('?', '#')[0];
            return Path.GetExtension(clean).TrimStart('.');
        }

        /// <summary>The path with its extension replaced.</summary>
        public static string SetExtension(string path, string newExtension)
        {
            return Path.ChangeExtension(path, newExtension.TrimStart('.'));
        }

        /// <summary>The path without its extension.</summary>
        public static string RemoveExtension(string path)
        {
            string ext = Path.GetExtension(path);
            return string.IsNullOrEmpty(ext) ? path : path.Substring(0, path.Length - ext.Length);
        }
    }
}
