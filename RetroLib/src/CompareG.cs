using System;
using System.Drawing;

namespace RetroLib
{
    /// <summary>
    /// compares an image with the pattern image given at construction
    /// Similarity: share of the pixels that agree over the area covering both images laid at the top-left corner
    /// </summary>
    public class CompareG : AForge.Imaging.Filters.FilterAnyToAny
    {
        private Bitmap pattern;
        public float Similarity;

        public CompareG(Bitmap patternImage)
        {
            pattern = patternImage;
        }

        public override Bitmap Apply(Bitmap image)
        {
            int width = Math.Max(image.Width, pattern.Width);
            int height = Math.Max(image.Height, pattern.Height);
            int agree = 0;

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if (x < image.Width && y < image.Height && x < pattern.Width && y < pattern.Height
                        && image.GetPixel(x, y).ToArgb() == pattern.GetPixel(x, y).ToArgb())
                        agree++;

            Similarity = (float)agree / (width * height);
            return (Bitmap)image.Clone();
        }
    }
}
