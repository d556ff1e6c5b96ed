/*
 * Classifies the pixels of every sprite in the linked ColorPixel object by hue and builds one
 * SpriteModule per sprite, in the same order as the sprites list. Pixels near baseJerseyHueValue
 * go to colorPixels and pixels near baseStripeHueValue go to stripePixels, stored as x/y texture
 * coordinates; all other pixels are dropped. Start runs the scan only when canChangeAnimation is
 * set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

public class AnimationExporter : MonoBehaviour
{
	public ColorPixel pixelValuesObj;

	public int baseJerseyHueValue = 295;
	public int baseStripeHueValue = 176;
	public bool canChangeAnimation;

	// Xml Data file for Aniamtion its position and color
	public class AnimationData
	{
		[XmlElement("SpriteData")]
		public List<SpriteData> spriteData = new List<SpriteData> ();
	}

	public class SpriteData
	{
		[XmlElement("Pixel")]
		public List<Pixel> pixelData = new List<Pixel> ();
	}

	public class Pixel
	{
		public int x;

		public int y;
	}

	// Use this for initialization
	void Start () {
		if(canChangeAnimation)
		{	
			createAnimationData();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}





	public void createAnimationData()
	{
		// Cleared first so that a second call rebuilds the modules instead of appending a
		// duplicate set.
		pixelValuesObj.jerseyModules.Clear();
		foreach (Sprite sprite in pixelValuesObj.sprites) 
		{
			Texture2D tex = sprite.texture;
			int width = tex.width;
			int height = tex.height;

			// A hue matches when it is strictly less than 20 degrees from the base, so with base
			// 295 the hues 276 to 314 count.
			int hueRange = 20;

			ColorPixel.SpriteModule module = new ColorPixel.SpriteModule();
			module.colorPixels = new List<ColorPixel.Pixel>();
			module.stripePixels = new List<ColorPixel.Pixel>();
			for (int i = 0; i < width; i++) {
				for (int f = 0; f < height; f++) {
					Color color = tex.GetPixel (i, f);
					ColorHandler.HSVValues hsvValue = ColorHandler.RGBtoHSV (color);
					// Pixels with alpha 0.05 or below are skipped, and the else-if keeps a
					// jersey-matching pixel out of the stripe list.
					if (Mathf.Abs (hsvValue.H - baseJerseyHueValue) < hueRange && color.a > 0.05f) {

						ColorPixel.Pixel pixel = new ColorPixel.Pixel ();
						pixel.x = i;
						pixel.y = f;
						module.colorPixels.Add (pixel);
					}  else if (Mathf.Abs (hsvValue.H - baseStripeHueValue) < hueRange && color.a > 0.05f) {
						ColorPixel.Pixel pixel = new ColorPixel.Pixel ();
						pixel.x = i;
						pixel.y = f;
						module.stripePixels.Add (pixel);
					}
				}
			}

			pixelValuesObj.jerseyModules.Add (module);
		}

	}
}
