using System;
using System.IO;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Geometry.Materials;

namespace GalriVo.RW.SketchUp.Wrapper
{
   internal static partial class SU
   {
      /// <summary>
      /// A SketchUp material as the reader reads it (name, colour, opacity, type and texture image), turned into
      /// a colour or a material of the application.
      /// </summary>
      public sealed class ColorMaterialTexture
      {
         public string MaterialName;
         public bool UseOpacity;
         public double Opacity;
         public ColorRGBA MaterialColor;
         public ColorMaterialTypeConstants MaterialType;
         public bool HaveTexture;
         public string TextureFileName;
         public bool TextureUseAlphaChannel;
         public ColorRGBA TextureAverageColor;
         public long TextureWidth;
         public long TextureHeight;
         public double TextureWidthScale;
         public double TextureHeightScale;
         public long TextureBitsPerPixel;
         public byte[] TextureData;
         public long RowPadding;

         /// <summary>
         /// Set once the material of GetMaterial has been added to the file's items.
         /// </summary>
         public bool Used;

         private FromBytesMaterial material;

         /// <summary>
         /// The material's colour; its alpha is the opacity when the material uses one.
         /// </summary>
         public Color GetMaterialColor()
         {
            var color = new Color(MaterialColor.red, MaterialColor.green, MaterialColor.blue);
            color.A = UseOpacity ? Color.DoubleToByte(Opacity) : MaterialColor.alpha;
            return color;
         }

         /// <summary>
         /// The material of the application for this one, made once: its colour, and its texture image as a
         /// bitmap when it has one.
         /// </summary>
         public FromBytesMaterial GetMaterial()
         {
            if (material != null)
            {
               return material;
            }
            material = new FromBytesMaterial(GetMaterialColor());
            material.SetUserNameRaw(MaterialName);
            if (HaveTexture && TextureData != null && TextureData.Length > 0 && TextureWidth > 0 && TextureHeight > 0
                && (TextureBitsPerPixel == 24 || TextureBitsPerPixel == 32))
            {
               material.SetImageTypeRaw(ImageBinaryType.Bmp);
               material.SetDataRaw(ToBitmap());
            }
            return material;
         }

         /// <summary>
         /// The texture image as a BMP file. The image rep gives its rows bottom row first, in BGR or BGRA order,
         /// each followed by RowPadding bytes, as a bitmap stores them; the bitmap pads its rows to 4 bytes.
         /// </summary>
         private byte[] ToBitmap()
         {
            int bytesPerPixel = (int)TextureBitsPerPixel / 8;
            int width = (int)TextureWidth;
            int height = (int)TextureHeight;
            int sourceStride = width * bytesPerPixel + (int)RowPadding;
            int stride = (width * bytesPerPixel + 3) & ~3;
            int imageSize = stride * height;
            using (var stream = new MemoryStream(54 + imageSize))
            using (var writer = new BinaryWriter(stream))
            {
               // BITMAPFILEHEADER
               writer.Write((byte)'B');
               writer.Write((byte)'M');
               writer.Write(54 + imageSize);
               writer.Write(0);
               writer.Write(54);
               // BITMAPINFOHEADER
               writer.Write(40);
               writer.Write(width);
               writer.Write(height);
               writer.Write((short)1);
               writer.Write((short)TextureBitsPerPixel);
               writer.Write(0);
               writer.Write(imageSize);
               writer.Write(2835);
               writer.Write(2835);
               writer.Write(0);
               writer.Write(0);
               var row = new byte[stride];
               for (int y = 0; y < height; y++)
               {
                  Array.Clear(row, 0, stride);
                  int offset = y * sourceStride;
                  Array.Copy(TextureData, offset, row, 0, Math.Max(0, Math.Min(width * bytesPerPixel, TextureData.Length - offset)));
                  writer.Write(row);
               }
               writer.Flush();
               return stream.ToArray();
            }
         }
      }
   }
}
