/*
 * Resizes a texture by bilinear sampling into a new ARGB32 texture without mipmaps; Apply uploads
 * the pixels set.
 */
using UnityEngine;
public class TextureUtils : MonoBehaviour {
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight) {
        Texture2D result = new Texture2D(targetWidth, targetHeight, TextureFormat.ARGB32, false);
        for (int i = 0; i < result.height; ++i) {
            for (int j = 0; j < result.width; ++j) {
                // Coordinates are j/width, so width 4 samples at 0, 0.25, 0.5 and 0.75.
                Color newColor = source.GetPixelBilinear((float) j / (float) result.width, (float) i / (float) result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }
}
