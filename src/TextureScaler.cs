using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Resizes a readable texture in place with bilinear filtering.
	/// </summary>
	public static class TextureScaler
	{
		/// <summary>
		/// The texture keeps its object but takes the new size; each new pixel is the bilinear blend of
		/// the four source pixels around its centre.
		/// </summary>
		public static void ScaleTexture(Texture2D texture, int width, int height)
		{
			int sourceWidth = texture.width;
			int sourceHeight = texture.height;
			Color[] source = texture.GetPixels();
			Color[] result = new Color[width * height];

			for (int y = 0; y < height; y++)
			{
				// Centre of the new pixel, in source pixel coordinates.
				float sourceY = Mathf.Clamp((y + 0.5f) * sourceHeight / height - 0.5f, 0f, sourceHeight - 1);
				int y0 = (int)sourceY;
				int y1 = Mathf.Min(y0 + 1, sourceHeight - 1);
				float ty = sourceY - y0;

				for (int x = 0; x < width; x++)
				{
					float sourceX = Mathf.Clamp((x + 0.5f) * sourceWidth / width - 0.5f, 0f, sourceWidth - 1);
					int x0 = (int)sourceX;
					int x1 = Mathf.Min(x0 + 1, sourceWidth - 1);
					float tx = sourceX - x0;

					Color bottom = Color.Lerp(source[y0 * sourceWidth + x0], source[y0 * sourceWidth + x1], tx);
					Color top = Color.Lerp(source[y1 * sourceWidth + x0], source[y1 * sourceWidth + x1], tx);
					result[y * width + x] = Color.Lerp(bottom, top, ty);
				}
			}

			texture.Reinitialize(width, height);
			texture.SetPixels(result);
			texture.Apply();
		}
	}
}
