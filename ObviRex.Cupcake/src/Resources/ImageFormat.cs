/*
 * Declares managed counterparts of native imaging types: a bit-packed pixel-format enum, an
 * image-description struct, option enums and a COM image interface. IImage.GetImageInfo fills an
 * ImageInfo whose pixelFormat holds a PixelFormatID. Calls cross COM, so member order and field
 * order mirror native layouts and cannot be rearranged.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ObviRex.Cupcake.Resources
{
        /// <summary>
        /// Flag bits sit at bit 16 and above, so they never overlap the index or bits-per-pixel
        /// fields of the combined values below.
        /// </summary>
        public enum PixelFormatID
        {
                PixelFormatIndexed      = 0x00010000, // Indexes into a palette
                PixelFormatGDI          = 0x00020000, // Is a GDI-supported format
                PixelFormatAlpha        = 0x00040000, // Has an alpha component
                PixelFormatPAlpha       = 0x00080000, // Pre-multiplied alpha
                PixelFormatExtended     = 0x00100000, // Extended color 16 bits/channel
                PixelFormatCanonical    = 0x00200000, // Canonical ARGB

                /// <summary>
                /// Undefined and DontCare share zero, so converting zero back to a name yields only
                /// one of them.
                /// </summary>
                PixelFormatUndefined    = 0x00000000,
                PixelFormatDontCare     = 0x00000000,

                /// <summary>
                /// Each format packs an index in bits 0-7, bits per pixel in bits 8-15 and flags
                /// above; for example 16bppRGB565 is 6 | 0x1000 | 0x20000 = 0x00021006.
                /// </summary>
                PixelFormat1bppIndexed  = (1 | (1 << 8) | PixelFormatIndexed | PixelFormatGDI),
                PixelFormat4bppIndexed  = (2 | (4 << 8) | PixelFormatIndexed | PixelFormatGDI),
                PixelFormat8bppIndexed  = (3 | (8 << 8) | PixelFormatIndexed | PixelFormatGDI),
                PixelFormat16bppRGB555  = (5 | (16 << 8) | PixelFormatGDI),
                PixelFormat16bppRGB565  = (6 | (16 << 8) | PixelFormatGDI),
                PixelFormat16bppARGB1555= (7 | (16 << 8) | PixelFormatAlpha | PixelFormatGDI),
                PixelFormat24bppRGB     = (8 | (24 << 8) | PixelFormatGDI),
                PixelFormat32bppRGB     = (9 | (32 << 8) | PixelFormatGDI),
                /// <summary>
                /// Only this and 64bppARGB carry the Canonical flag; here 10 | 0x2000 | 0x40000 |
                /// 0x20000 | 0x200000 gives 0x0026200A.
                /// </summary>
                PixelFormat32bppARGB    = (10 | (32 << 8) | PixelFormatAlpha | PixelFormatGDI | PixelFormatCanonical),
                PixelFormat32bppPARGB   = (11 | (32 << 8) | PixelFormatAlpha | PixelFormatPAlpha | PixelFormatGDI),
                PixelFormat48bppRGB     = (12 | (48 << 8) | PixelFormatExtended),
                PixelFormat64bppARGB    = (13 | (64 << 8) | PixelFormatAlpha | PixelFormatCanonical | PixelFormatExtended),
                PixelFormat64bppPARGB   = (14 | (64 << 8) | PixelFormatAlpha | PixelFormatPAlpha | PixelFormatExtended),
                /// <summary>
                /// Max is the bare number 15, one past the highest index 14, with no bits-per-pixel
                /// or flag fields.
                /// </summary>
                PixelFormatMax          = 15
        }

   /// <summary>
   /// Passed as an out parameter to native code, so field order and types define the marshalled
   /// layout; the four uints together span the 16 bytes of a GUID.
   /// </summary>
   public struct ImageInfo
        {
                public uint GuidPart1;
                public uint GuidPart2;
                public uint GuidPart3;
                public uint GuidPart4;
                public PixelFormatID pixelFormat;
                public uint Width;
                public uint Height;
                public uint TileWidth;
                public uint TileHeight;
                public double Xdpi;
                public double Ydpi;
                public uint Flags;
        }

        public enum BufferDisposalFlag
        {
                BufferDisposalFlagNone = 0,
                BufferDisposalFlagGlobalFree = 1,
                BufferDisposalFlagCoTaskMemFree = 2,
                BufferDisposalFlagUnmapView = 3
        }

        public enum InterpolationHint
        {
                InterpolationHintDefault = 0,
                InterpolationHintNearestNeighbor = 1,
                InterpolationHintBilinear = 2,
                InterpolationHintAveraging = 3,
                InterpolationHintBicubic = 4
        }

        public enum CommonFonts
        {
                SmallSansSerif = 0,
                Unknown = 1
        }

        /// <summary>
        /// defines image available methods  
        /// </summary>
        [ComImport, Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [ComVisible(true)]
        public interface IImage
        {
                /// <summary>
                /// PreserveSig hands back each native result code as a uint instead of throwing, so
                /// callers must check it; methods must stay in vtable order.
                /// </summary>
                [PreserveSig]
                uint GetPhysicalDimension(out Size size);
                [PreserveSig]
                uint GetImageInfo(out ImageInfo info);
                [PreserveSig]
                uint SetImageFlags(uint flags);
                [PreserveSig]
                uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL);    // hdc defined as HDC in MS headers
                [PreserveSig]
                uint PushIntoSink();
                /// <summary>
                /// The thumbnail comes back as a separate IImage through the out parameter.
                /// </summary>
                [PreserveSig]
                uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
        }
}
