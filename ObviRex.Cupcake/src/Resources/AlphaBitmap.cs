/*
 * Loads a Bitmap once from the executing assembly's manifest resource of the given name. It draws
 * the image either at its own size or scaled so the whole image fills a given rectangle.
 */
using System.Drawing;
using System.Reflection;

namespace ObviRex.Cupcake.Resources
{
    /// <summary>
    /// An embedded image drawn with its alpha channel, loaded from its full manifest resource name.
    /// </summary>
    internal class AlphaBitmap
    {
        private Bitmap _bitmap;

        public AlphaBitmap(string resourceName)
        {
            // A name that matches no resource gives a null stream, and construction then fails.
            _bitmap = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName));
        }

        public int Width
        {
            get { return _bitmap.Width; }
        }

        public int Height
        {
            get { return _bitmap.Height; }
        }

        public void Draw(Graphics graphics, int x, int y)
        {
            graphics.DrawImage(_bitmap, x, y, _bitmap.Width, _bitmap.Height);
        }

        public void StretchDraw(Graphics graphics, int x, int y, int width, int height)
        {
            graphics.DrawImage(_bitmap, new Rectangle(x, y, width, height), 0, 0, _bitmap.Width, _bitmap.Height, GraphicsUnit.Pixel);
        }
    }
}
