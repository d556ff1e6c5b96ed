/*
 * Inspector data for TextureColorManager: per-sprite lists of jersey and stripe pixel coordinates,
 * with jerseyModules matched to sprites by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorPixel : MonoBehaviour
{

    public List<SpriteModule> jerseyModules;

	public List<Sprite> sprites;



    [System.Serializable]
    public struct Pixel
    {
        public int x;

        public int y;
    }
    [System.Serializable]
    public struct SpriteModule
    {
        public List<Pixel> colorPixels;
        public List<Pixel> stripePixels;
    }
}
