/*
 * Converts between Unity colors and integer HSV, with hue in degrees and saturation and value as
 * rounded percentages from 0 to 100, so a round trip is approximate.
 */
using UnityEngine;

public class ColorHandler {

	public struct HSVValues
	{
		public int H;
		public int S;
		public int V;
	}

	public ColorHandler ()
	{
	}


	public static HSVValues RGBtoHSV (Color color)
	{
		HSVValues hsv;
			float min = Mathf.Min (color.r, color.g, color.b);
			float max = Mathf.Max (color.r, color.g, color.b);

			hsv.V = Mathf.RoundToInt (max * 100);
			hsv.H = 0;
			hsv.S = 0;
 
		
			float delta = max - min;
		if (max != 0) {
			hsv.S = Mathf.RoundToInt (delta / max * 100);
		} else {
			hsv.S = 0;
			// Black gets hue -1, which AnimationExporter's hue distance test never matches.
			hsv.H = -1;
			return hsv;
		}

		if (delta == 0) {
			return hsv;
		}
 
			// Hue
			float hh = 0;
			if (color.r == max) {						// between yellow & magenta
				hh = (color.g - color.b) / delta;
			} else if (color.g == max) {
				hh = 2 + (color.b - color.r) / delta;	// between cyan & yellow
			} else {
				hh = 4 + (color.r - color.g) / delta;	// between magenta & cyan
			}

			// Scales the sector value to degrees, e.g. pure blue gives 4 × 60 = 240; a red with
			// more blue than green gives a negative value, which is wrapped by adding 360.
			hsv.H = Mathf.RoundToInt(60 * hh);
		if (hsv.H < 0) {
			hsv.H += 360;	
		}
		return hsv;
	}

	public static Color HSVtoRGB(HSVValues hsv)
	{
		Color color = Color.black;
		float H = 0;
		float S = hsv.S/100f;
		float V = hsv.V/100f;
		if (S == 0) { // HSV values = 0 ÷ 1
			color.r = color.g = color.b = V;
		
			return color;
		}
		int i;
		float f, p, q, t;

		// Splits hue into sector i and fraction f: H 240 gives i 4 and f 0, so with S 1 only blue
		// equals V. Hue 300 and up, or -1, falls to the default case.
		H = hsv.H / 60f; // sector 0 to 5
		i = Mathf.FloorToInt(H);
		f = H - i; // fractional part of h
		p = V * (1 - S);
		q = V * (1 - S * f);
		t = V * (1 - S * (1 - f));

		switch (i) {
		case 0:
			color.r = 1 * V;
			color.g = 1 * t;
			color.b = 1 * p;
			break;
		case 1:
			color.r = 1 * q;
			color.g = 1 * V;
			color.b = 1 * p;
			break;
		case 2:
			color.r = 1 * p;
			color.g = 1 * V;
			color.b = 1 * t;
			break;
		case 3:
			color.r = 1 * p;
			color.g = 1 * q;
			color.b = 1 * V;
			break;
		case 4:
			color.r = 1 * t;
			color.g = 1 * p;
			color.b = 1 * V;
			break;
		default:
			color.r = 1 * V;
			color.g = 1 * p;
			color.b = 1 * q;
			break;
		}
		return color;
	}
}
