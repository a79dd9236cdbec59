using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Globalization;





namespace ObviRex.Cupcake.Resources
{
    internal static class Bitmaps
    {
        static string _namespaceFormat;
        static Dictionary<string, Image> _images;

        private static Dictionary<string, AlphaBitmap> _alphaImages;
        private static Assembly resourceAssembly;

        static Bitmaps()
        {
            _images = new Dictionary<string, Image>();
            _alphaImages = new Dictionary<string, AlphaBitmap>();
            // FullName with the class name replaced by "{0}" gives
            // "ObviRex.Cupcake.Resources.{0}". Replace changes every occurrence, so renaming the
            // namespace to contain "Bitmaps" would break the format.
            _namespaceFormat = typeof(Bitmaps).FullName.Replace(typeof(Bitmaps).Name, "{0}");
        }

        /// <summary>
        /// Returns a cached bitmap. On a large screen, card keys are prefixed first, so "C_5.png"
        /// loads "bC_5.png".
        /// </summary>
        public static Bitmap Get(string key)
        {
            // If we're on a large device and have a large icon
            if (Metrics.IsLarge && (key.StartsWith("C_") ||
            key.StartsWith("D_") ||
            key.StartsWith("H_") ||
            key.StartsWith("S_")))
            // Switch to the larger icon
                key = "b" + key;
            
            // This is an exact, case-sensitive match, so only this one non-card image has a large
            // variant.
            if (Metrics.IsLarge && 
                key.Equals("lowermock.png") )
                // Switch to the larger icon
                key = "b" + key;

            // The cache is keyed after prefixing, so small and large variants are cached
            // separately and a class change never returns the other size.
            if (!_images.ContainsKey(key))
            {
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                       string.Format(CultureInfo.InvariantCulture, _namespaceFormat,key));
                // This falls back to the second resources assembly, which is loaded once and kept
                // for later lookups.
                if (stream == null) {
                    if (resourceAssembly == null)
                        resourceAssembly = Assembly.Load(new AssemblyName()
                        {Name="TorroLia.Mobile.Resources"});
                    stream = resourceAssembly.GetManifestResourceStream(
                       string.Format(CultureInfo.InvariantCulture, "TorroLia.Mobile.Resources.Resources.{0}", key));
                }
                _images.Add(key, new Bitmap(stream));
            }

            return _images[key] as Bitmap;
        }

        public static AlphaBitmap GetAlpha(string key)
        {
            // If we're on a large device and have a large icon
            if (Metrics.IsLarge && (key.StartsWith("C_") ||
            key.StartsWith("D_") ||
            key.StartsWith("H_") ||
            key.StartsWith("S_")))
                // Switch to the larger icon
                key = "b" + key;

            // Unlike Get, this has no fallback assembly and no lowermock swap.
            if (!_alphaImages.ContainsKey(key)) {
                 _alphaImages.Add(key, new AlphaBitmap(
                    string.Format(CultureInfo.InvariantCulture, 
                        _namespaceFormat, key))); 
             }
            return _alphaImages[key];

        }

        public static int StackedChipHeight
        {
            get { return 4; }
        }
    }
}
