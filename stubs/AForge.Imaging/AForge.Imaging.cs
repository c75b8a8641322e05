// Stand-in for the AForge.Imaging library, which NuGet does not serve: only the members that
// RetroLib calls, written from those callers. It does the pixel work itself on 24bpp RGB, 32bpp
// and 8bpp gray images (8bpp indexed with the gray palette, index i = gray level i).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    public static class Image
    {
        // Leaves 24bpp RGB and 8bpp gray images as they are, puts a 24bpp RGB copy in place of any other
        // and disposes that other.
        public static void FormatImage(ref Bitmap image)
        {
            // AForge's FormatImage also leaves 32bpp RGB and ARGB, 48bpp and 64bpp images
            // untouched, while this stub turns each of them into a 24bpp copy and disposes the
            // original.
            if (image.PixelFormat == PixelFormat.Format24bppRgb || IsGrayscale(image))
                return;
            Bitmap copy = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(copy))
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            image.Dispose();
            image = copy;
        }

        internal static bool IsGrayscale(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return false;
            Color[] entries = image.Palette.Entries;
            for (int i = 0; i < entries.Length; i++)
                if (entries[i].R != i || entries[i].G != i || entries[i].B != i)
                    return false;
            return entries.Length == 256;
        }
    }

    internal static class Pixels
    {
        internal static int BytesPerPixel(Bitmap image)
        {
            return System.Drawing.Image.GetPixelFormatSize(image.PixelFormat) / 8;
        }

        internal static byte[] Read(Bitmap image, out int stride)
        {
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, image.PixelFormat);
            stride = data.Stride;
            byte[] bytes = new byte[stride * image.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            image.UnlockBits(data);
            return bytes;
        }

        // A new image of that size and format (gray palette when 8bpp), its bytes given by fill(stride).
        internal static Bitmap Write(int width, int height, PixelFormat format, Func<int, byte[]> fill)
        {
            Bitmap image = new Bitmap(width, height, format);
            if (format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = image.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                image.Palette = palette;
            }
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
            byte[] bytes = fill(data.Stride);
            Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
            image.UnlockBits(data);
            return image;
        }
    }
}

namespace AForge.Imaging.Filters
{
    // Each filter's Apply returns a new image and leaves the source as it was.
    public abstract class FilterColorToGray
    {
        public abstract Bitmap Apply(Bitmap image);
    }

    public abstract class FilterAnyToAny
    {
        public abstract Bitmap Apply(Bitmap image);
    }

    public abstract class FilterAnyToAnyNew
    {
        public abstract Bitmap Apply(Bitmap image);
    }

    public abstract class FilterResize : FilterAnyToAnyNew
    {
    }

    // Binarises an 8bpp gray image: at or above the threshold 255, below it 0.
    public abstract class FilterGrayToGrayPartial
    {
        public Bitmap Apply(Bitmap image)
        {
            // AForge rejects an unsupported format with its own UnsupportedImageFormatException,
            // while this stub throws a plain ArgumentException, so a catch written for the
            // library's exception type does not catch it here.
            if (!AForge.Imaging.Image.IsGrayscale(image))
                throw new ArgumentException("The filter takes 8bpp gray images only.");
            int stride;
            byte[] src = Pixels.Read(image, out stride);
            byte threshold = ThresholdOf(src, stride, image.Width, image.Height);
            return Pixels.Write(image.Width, image.Height, PixelFormat.Format8bppIndexed, dstStride =>
            {
                byte[] dst = new byte[dstStride * image.Height];
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                        dst[y * dstStride + x] = (byte)(src[y * stride + x] >= threshold ? 255 : 0);
                return dst;
            });
        }

        protected abstract byte ThresholdOf(byte[] pixels, int stride, int width, int height);
    }

    public class Grayscale : FilterColorToGray
    {
        private double cr, cg, cb;

        public Grayscale(double cr, double cg, double cb)
        {
            this.cr = cr;
            this.cg = cg;
            this.cb = cb;
        }

        public override Bitmap Apply(Bitmap image)
        {
            // AForge's Grayscale rejects an 8bpp gray source with UnsupportedImageFormatException,
            // while this stub returns a full-size gray copy. The color branch below also throws
            // ArgumentException instead of the library's exception.
            if (AForge.Imaging.Image.IsGrayscale(image))
                return new Crop(new Rectangle(0, 0, image.Width, image.Height)).Apply(image);
            int bpp = Pixels.BytesPerPixel(image);
            if (bpp < 3)
                throw new ArgumentException("The filter takes 24 or 32 bpp color images or 8bpp gray ones.");
            int stride;
            byte[] src = Pixels.Read(image, out stride);
            return Pixels.Write(image.Width, image.Height, PixelFormat.Format8bppIndexed, dstStride =>
            {
                byte[] dst = new byte[dstStride * image.Height];
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                    {
                        int p = y * stride + x * bpp;
                        dst[y * dstStride + x] = (byte)Math.Min(255.0, cr * src[p + 2] + cg * src[p + 1] + cb * src[p]);
                    }
                return dst;
            });
        }
    }

    // Threshold from simple image statistics: the mean intensity weighted by the local gradient.
    public class SISThreshold : FilterGrayToGrayPartial
    {
        protected override byte ThresholdOf(byte[] p, int stride, int width, int height)
        {
            double weightTotal = 0, total = 0;
            for (int y = 1; y < height - 1; y++)
                for (int x = 1; x < width - 1; x++)
                {
                    int i = y * stride + x;
                    double weight = Math.Max(Math.Abs(p[i + 1] - p[i - 1]), Math.Abs(p[i + stride] - p[i - stride]));
                    weightTotal += weight;
                    total += weight * p[i];
                }
            return (byte)(weightTotal == 0 ? 0 : total / weightTotal);
        }
    }

    public class Threshold : FilterGrayToGrayPartial
    {
        private byte threshold;

        public Threshold(byte threshold)
        {
            this.threshold = threshold;
        }

        protected override byte ThresholdOf(byte[] pixels, int stride, int width, int height)
        {
            return threshold;
        }
    }

    public class ResizeNearestNeighbor : FilterResize
    {
        private int width, height;

        public ResizeNearestNeighbor(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override Bitmap Apply(Bitmap image)
        {
            int bpp = Pixels.BytesPerPixel(image), stride;
            byte[] src = Pixels.Read(image, out stride);
            return Pixels.Write(width, height, image.PixelFormat, dstStride =>
            {
                byte[] dst = new byte[dstStride * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        Array.Copy(src, (y * image.Height / height) * stride + (x * image.Width / width) * bpp, dst, y * dstStride + x * bpp, bpp);
                return dst;
            });
        }
    }

    public class Crop : FilterAnyToAnyNew
    {
        private Rectangle rect;

        public Crop(Rectangle rect)
        {
            this.rect = rect;
        }

        // The part of the image inside the rectangle, clipped to the image.
        public override Bitmap Apply(Bitmap image)
        {
            Rectangle r = Rectangle.Intersect(rect, new Rectangle(0, 0, image.Width, image.Height));
            int bpp = Pixels.BytesPerPixel(image), stride;
            byte[] src = Pixels.Read(image, out stride);
            return Pixels.Write(r.Width, r.Height, image.PixelFormat, dstStride =>
            {
                byte[] dst = new byte[dstStride * r.Height];
                for (int y = 0; y < r.Height; y++)
                    Array.Copy(src, (r.Y + y) * stride + r.X * bpp, dst, y * dstStride, r.Width * bpp);
                return dst;
            });
        }
    }
}
