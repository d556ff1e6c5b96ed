/*
 * Recolours jersey sprites in place. It loads a ColorPixel prefab from Resources and, for each
 * sprite, replaces the hue of the listed jersey and stripe pixels through ColorHandler while
 * keeping each pixel's alpha, then applies the texture. isLoadingDone is false during the pass and
 * true once it ends.
 */
using UnityEngine;

public class TextureColorManager : MonoBehaviour
{
	public bool isLoadingDone;
    // Use this for initialization
    void Start()
    {

    }

    /** 
	 * Sets the hue of the jersey and stripe pixels of each sprite
	 * @param	valuesObj
	 * @param	hueValue
	 * @param	stripeHue
	 */
    public void changeColor(string valuesObj, int hueValue, int stripeHue)
    {
        string valueResource = "prefs/animation_colors/persist/" + valuesObj;

        // The path must name a prefab that has a ColorPixel component and sits under a Resources
        // folder.
        ColorPixel colorPixelObj = Resources.Load<GameObject>(valueResource).GetComponent<ColorPixel>();

        isLoadingDone = false;

        for (int spriteIndex = 0; spriteIndex < colorPixelObj.sprites.Count; spriteIndex++)
        {
            //Get a reference to the texture we're going to swap colors on 
            Texture2D tx2d  = colorPixelObj.sprites[spriteIndex].texture;

            // jerseyModules is indexed by sprite index, so it needs at least as many entries as
            // sprites.
            foreach (ColorPixel.Pixel jerseyPixel in colorPixelObj.jerseyModules[spriteIndex].colorPixels)
            {


                Color color = tx2d.GetPixel(jerseyPixel.x, jerseyPixel.y);

                ColorHandler.HSVValues hsv = ColorHandler.RGBtoHSV(color);

                hsv.H = hueValue;

                Color newColor = ColorHandler.HSVtoRGB(hsv);
              

                newColor.a = color.a;

                tx2d.SetPixel(jerseyPixel.x, jerseyPixel.y, newColor);
              


            }
            foreach (ColorPixel.Pixel stripe in colorPixelObj.jerseyModules[spriteIndex].stripePixels)
            {

                Color color = tx2d.GetPixel(stripe.x, stripe.y);

                ColorHandler.HSVValues hsv = ColorHandler.RGBtoHSV(color);


                hsv.H = stripeHue;

                Color newColor = ColorHandler.HSVtoRGB(hsv);

                newColor.a = color.a;

                tx2d.SetPixel(stripe.x, stripe.y, newColor);
           

            }

            // Apply uploads the SetPixel changes; because the sprite's texture is the shared
            // asset, every sprite using that texture shows the new colours.
            tx2d.Apply();




        }
        isLoadingDone = true;

    }


}
