using System.Collections.Generic;
using System.Drawing;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Toolbar icons by resource path. The platform's icon resources are not here: each path gets a
    /// blank placeholder, 32 pixels for a large icon and 16 otherwise.
    /// </summary>
    public static class BarIconHelper
    {
        private static readonly Dictionary<string, Image> Glyphs = new Dictionary<string, Image>();

        public static Image GetGlyph(string resourcePath)
        {
            Image glyph;
            if (!Glyphs.TryGetValue(resourcePath, out glyph))
            {
                var size = resourcePath.Contains("32") || resourcePath.ToLower().Contains("large") ? 32 : 16;
                Glyphs[resourcePath] = glyph = new Bitmap(size, size);
            }
            return glyph;
        }
    }
}
