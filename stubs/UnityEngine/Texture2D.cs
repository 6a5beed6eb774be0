// Stand-in for UnityEngine.Texture2D (Unity 4 API): real pixels, 8 bits a channel, row 0 at the bottom as in Unity.
// LoadImage/EncodeToPNG go through StbImageSharp/StbImageWriteSharp (row 0 at the top, so rows are flipped).
using System.IO;

namespace UnityEngine
{
	public class Texture2D : Texture, System.ICloneable
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private int m_Width;
		private int m_Height;
		private TextureFormat m_Format;
		private byte[] m_Pixels; // RGBA, bottom row first
		#endregion

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Format = format;
			Allocate(width, height);
		}

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }

		//*************//
		// Pixels
		//*************//
		#region Pixels
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
			{
				return Color.clear;
			}
			int i = (Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)) * 4;
			return new Color(m_Pixels[i] / 255f, m_Pixels[i + 1] / 255f, m_Pixels[i + 2] / 255f, m_Pixels[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			int i = (y * m_Width + x) * 4;
			m_Pixels[i] = ToByte(color.r);
			m_Pixels[i + 1] = ToByte(color.g);
			m_Pixels[i + 2] = ToByte(color.b);
			m_Pixels[i + 3] = m_Format == TextureFormat.RGB24 ? (byte)255 : ToByte(color.a);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] colors = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					colors[j * blockWidth + i] = GetPixel(x + i, y + j);
				}
			}
			return colors;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth && j * blockWidth + i < colors.Length; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		// The pixels of the active render target (RenderTexture.active), from its rectangle source.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			SetPixels(destX, destY, (int)source.width, (int)source.height, RenderTexture.active.m_Pixels.GetPixels((int)source.x, (int)source.y, (int)source.width, (int)source.height));
		}

		// Nothing to upload: the pixels are already what GetPixels returns.
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
		#endregion

		//*************//
		// Files
		//*************//
		#region Files
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (System.Exception)
			{
				return false;
			}
			// As Unity: a PNG loads as ARGB32, any other image as RGB24.
			m_Format = data[0] == 0x89 ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			Allocate(image.Width, image.Height);
			FlipRows(image.Data, m_Pixels, m_Width, m_Height);
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[m_Pixels.Length];
			FlipRows(m_Pixels, data, m_Width, m_Height);
			using (MemoryStream stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
		#endregion

		// Object.Instantiate of a texture: a new texture with the same pixels.
		public object Clone()
		{
			Texture2D copy = new Texture2D(m_Width, m_Height, m_Format, false);
			copy.name = name;
			System.Array.Copy(m_Pixels, copy.m_Pixels, m_Pixels.Length);
			return copy;
		}

		private void Allocate(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new byte[width * height * 4];
			for (int i = 3; m_Format == TextureFormat.RGB24 && i < m_Pixels.Length; i += 4)
			{
				m_Pixels[i] = 255;
			}
		}

		private static void FlipRows(byte[] source, byte[] destination, int width, int height)
		{
			int rowLength = width * 4;
			for (int row = 0; row < height; row++)
			{
				System.Array.Copy(source, row * rowLength, destination, (height - 1 - row) * rowLength, rowLength);
			}
		}

		private static byte ToByte(float channel) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f); }
	}
}
