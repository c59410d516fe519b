// Stand-in for Unity's textures. Nothing is rendered, so the screen is blank (black); PNG encoding
// is real, through StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
	public enum TextureFormat { RGB24 }

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		private byte[] pixels;

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain) {
			width = _width;
			height = _height;
			pixels = new byte[_width * _height * 3];
		}

		// Copies the rectangle of the blank screen: its pixels become black.
		public void ReadPixels(Rect _source, int _destX, int _destY) {
			int columns = Math.Min((int)_source.width, width - _destX);
			for (int y = _destY; y < Math.Min(_destY + (int)_source.height, height); y++) {
				Array.Clear(pixels, (y * width + _destX) * 3, columns * 3);
			}
		}

		// Nothing to upload: there is no graphics card.
		public void Apply() {
		}

		// Frees the pixels, as Unity frees the texture's native memory.
		internal override void release() {
			pixels = null;
		}

		public byte[] EncodeToPNG() {
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}
}
