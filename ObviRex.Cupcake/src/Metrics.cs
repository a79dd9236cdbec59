using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using Microsoft.WindowsMobile.Status;
using System.Globalization;


namespace ObviRex.Cupcake
{
        /// <summary>
        /// Screen metrics are computed from the primary screen on first use and recomputed when the
        /// display rotates.
        /// </summary>
        internal static class Metrics
        {
                // A list of all known device sizes
                enum DeviceClass
                {
                        // Small Layouts
                        D176x220
                        , D220x176
                        , D240x240
                        , D240x320
                        , D320x240
                        , D240x400
                        , D400x240
                        , D320x320
                        , D440x240
                        , D240x440
                        // Large Layouts
                        , D480x480
                        , D480x640
                        , D640x480
                        , D480x800
                        , D800x480
                        // Any other resolution will use the closest matching of these
                        , Unknown
                };

                // these values must be in enum order from above.  They are used to determine the closest device size when we
                // encounter a device size we don't know about
                static int[] m_Widths = new int[] { 176, 220, 240, 240, 320, 240, 400, 320, 440, 240, 480, 480, 640, 480, 800 };
                /// <summary>
                /// Both arrays are indexed by DeviceClass value and have 15 entries, one per class
                /// before Unknown. Adding a class means inserting at the same position in the enum
                /// and in both arrays.
                /// </summary>
                static int[] m_Heights = new int[] { 220, 176, 240, 320, 240, 400, 240, 320, 240, 440, 480, 640, 480, 800, 480 };


                private const double WORD_WRAP_MARGIN_FACTOR = 0.9d;
                static DeviceClass m_CurrentDevice;
                static internal event EventHandler DeviceClassChanged;
                static Font m_LabelFont;
                static int m_LabelHeight;
                static int m_Width;
                static int m_Height;
                /// <summary>
                /// The watcher is held in a static field so it stays referenced, and its Changed
                /// event keeps firing, for the life of the process.
                /// </summary>
                static SystemState m_OrientationWatcher = new SystemState(SystemProperty.DisplayRotation);
                /// <summary>
                /// This 1x1 bitmap exists only to obtain a Graphics for text measurement. Its
                /// pixels are never read.
                /// </summary>
                static Bitmap m_Bitmap = new Bitmap(1, 1);

                /// <summary>
                /// The class is determined before subscribing, so the first rotation compares
                /// against a real value.
                /// </summary>
                static Metrics()
                {
                        // Determine the current device scree size class
                        DetermineCurrentDeviceClass(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                        // Register for changes to the OOB orientation
                        m_OrientationWatcher.Changed += new ChangeEventHandler(m_OrientationWatcher_Changed);
                }

                /// <summary>
                /// Width and height are stored even when the class does not change. Line wrapping
                /// relies on m_Width being the current width after rotation.
                /// </summary>
                private static void DetermineCurrentDeviceClass(int width, int height)
                {
                        m_Width = width;
                        m_Height = height;
                        // Determine the device class
                        m_CurrentDevice = DeviceClass.Unknown;
                        // Small Devices
                        if (width == 176 && height == 220) m_CurrentDevice = DeviceClass.D176x220;
                        else if (width == 220 && height == 176) m_CurrentDevice = DeviceClass.D220x176;
                        else if (width == 240 && height == 240) m_CurrentDevice = DeviceClass.D240x240;
                        else if (width == 240 && height == 320) m_CurrentDevice = DeviceClass.D240x320;
                        else if (width == 320 && height == 240) m_CurrentDevice = DeviceClass.D320x240;
                        else if (width == 240 && height == 400) m_CurrentDevice = DeviceClass.D240x400;
                        else if (width == 400 && height == 240) m_CurrentDevice = DeviceClass.D400x240;
                        else if (width == 320 && height == 320) m_CurrentDevice = DeviceClass.D320x320;
                        else if (width == 440 && height == 240) m_CurrentDevice = DeviceClass.D440x240;
                        else if (width == 240 && height == 440) m_CurrentDevice = DeviceClass.D240x440;
                        // Large Devices
                        else if (width == 480 && height == 480) m_CurrentDevice = DeviceClass.D480x480;
                        else if (width == 480 && height == 640) m_CurrentDevice = DeviceClass.D480x640;
                        else if (width == 640 && height == 480) m_CurrentDevice = DeviceClass.D640x480;
                        else if (width == 480 && height == 800) m_CurrentDevice = DeviceClass.D480x800;
                        else if (width == 800 && height == 480) m_CurrentDevice = DeviceClass.D800x480;
                        // If this is a non-standard device size, then determine the closest match
                        if (m_CurrentDevice == DeviceClass.Unknown)
                        {
                                // Only sizes with no exact match reach here.
                                Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "Warning: non-standard resolution of {0}x{1} detected.", width, height));
                                // Determine the closest matching device class.  Start with a big "closest" and iterate through the two known size lists
                                int closest = -1;
                                // Example: 320x480 scores 160 against 240x400 and 320x320, and 120
                                // against 240x440, so it becomes the small class D240x440.
                                int closestMatch = int.MaxValue;
                                // The loop always visits all 15 entries, so closest is always set
                                // and the cast never yields Unknown.
                                for (int i = 0; i < m_Widths.Length; i++)
                                {
                                        // this is really a distance of the x and y coordinates.  It approximates how close this device size is to the size we're shooting for
                                        int match = Math.Abs(width - m_Widths[i]) + Math.Abs(height - m_Heights[i]);
                                        // The comparison is strict, so on a tie the class listed
                                        // first wins.
                                        if (match < closestMatch)
                                        {
                                                // This is the closest match so far.
                                                closestMatch = match;
                                                // Save this one
                                                closest = i;
                                        }
                                }
                                // We should have found one
                                Debug.Assert(closest != -1);
                                // Finally, Set the device class using the enum list order and the discovered index of the closest match
                                m_CurrentDevice = (DeviceClass)closest;
                        }
                }

                /// <summary>
                /// Handle OOB orientation changes.  We need to possibly recompute our screen size metrics
                /// </summary>
                static void m_OrientationWatcher_Changed(object sender, ChangeEventArgs args)
                {
                        // Just Recompute
                        Recompute(Screen.PrimaryScreen.Bounds.Width,Screen.PrimaryScreen.Bounds.Height);
                }

                /// <summary>
                /// Callers may pass any size. The event fires only when the class changes, while
                /// the stored width and height update on every call.
                /// </summary>
                static internal void Recompute(int width, int height)
                {
                        DeviceClass oldValue = m_CurrentDevice;
                        DetermineCurrentDeviceClass(width, height);
                        if (m_CurrentDevice != oldValue)
                                OnDeviceClassChanged();
                }

                /// <summary>
                /// True only for the five classes of 480 pixels and above. Unknown is never left in
                /// place after DetermineCurrentDeviceClass.
                /// </summary>
                static internal bool IsLarge
                {
                        get
                        {
                                // Any device within our large list (but nto our small list) is considered large
                                return !(m_CurrentDevice != DeviceClass.D480x480 && m_CurrentDevice != DeviceClass.D480x640 && m_CurrentDevice != DeviceClass.D480x800 && m_CurrentDevice != DeviceClass.D640x480 && m_CurrentDevice != DeviceClass.D800x480);
                        }
                }

                // The font to use when drawing widget labels
                static internal Font LabelFont
                {
                        get
                        {
                                // Create this font if it's not already created
                                if (m_LabelFont == null)
                                {
                                        // The font is created once and shared by every caller. It
                                        // never changes with rotation.
                                        m_LabelFont = new Font(Statics.DefaultFont, 8f, FontStyle.Regular);
                                }
                                return m_LabelFont;
                        }
                }

                /// <summary>
                /// For the given height, return the font size that will fit it
                /// </summary>
                /// <returns>The point size of the font.  If no font will fit					property, then 1 is returned.</returns>
                static internal int GetFontSizeForPixelHeight(int height)
                {
                        // Start at the specified height, and work down from there
                        for (int size=height; size>0; size--)
                        {
                                // Create a graphics object on our cached bitmap
                                using (Graphics g = Graphics.FromImage(m_Bitmap))
                                {
                                        // Create a font (with the desired name)
                                        using (Font f = new Font(LabelFont.Name,size,FontStyle.Regular))
                                        {
                                                // Use an M, because it's a tall, square character
                                                var size2 = g.MeasureString("M",f);
                                                // This returns the largest point size whose "M"
                                                // height, truncated to whole pixels, is strictly
                                                // below height. A height of 0 or less skips the
                                                // loop.
                                                if ((int)size2.Height < height)
                                                        return size;
                                        }
                                }
                        }
                        // This is also the result when height is 0 or negative.
                        return 1;
                }

                // The height of the label
                static internal int LabelHeight
                {
                        // Zero means not yet measured. The value is fixed for the process because
                        // LabelFont never changes.
                        get
                        {
                                // Only calculate the height once
                                if (m_LabelHeight == 0)
                                {
                                        // Create a graphics object on our cached bitmap
                                        using (Graphics g = Graphics.FromImage(m_Bitmap))
                                        {
                                                // How tall is this font?
                                                m_LabelHeight = (int)Math.Ceiling(g.MeasureString("M", LabelFont).Height);
                                        }
                                }
                                return m_LabelHeight;
                        }
                }

                static internal int CalculateLabelLineCount(string text)
                {
                        // Create a graphics object on our cached bitmap
                        using (Graphics g = Graphics.FromImage(m_Bitmap))
                        {
                                // How many lines does this text take up?
                                SizeF size = g.MeasureString(text, LabelFont);
                                // Lines are measured width divided by 90% of screen width, rounded
                                // up. On a 240-wide screen a line holds 216 px, so text 500 px
                                // wide takes 3 lines. Empty text gives 0.
                                return (int)Math.Ceiling((size.Width / (m_Width * WORD_WRAP_MARGIN_FACTOR)));
                        }
                }

                /// <summary>
                /// Example: with LabelHeight 13 and 3 lines the result is 40. Empty text gives 1.
                /// </summary>
                static internal int GetLabelHeight(string text)
                {
                        // Multiply the height of a single line of text by the number of lines
                        return LabelHeight * CalculateLabelLineCount(text) + 1;
                }

                /// <summary>
                /// The handler is copied first so an unsubscribe between the null check and the
                /// call cannot cause a null call. The sender is null because the class is static.
                /// </summary>
                static void OnDeviceClassChanged()
                {
                        EventHandler handler = DeviceClassChanged;
                        if (handler != null)
                        {
                                handler(null, EventArgs.Empty);
                        }
                }
        }
}
