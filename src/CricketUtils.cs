/*
 * Static maths helpers: linear remapping between ranges, and the angle of the line through two
 * points, in radians.
 */
using UnityEngine;

public class CricketUtils
{

    private const float PI = 3.1415926536f;

    public static float getValueInRange(float domainValue, float domainStart, float domainEnd, float rangeStart, float rangeEnd)
    {
        // Example: 5 in 0..10 mapped to 100..200 gives 100 + 5*100/10 = 150.
        return rangeStart + ((domainValue - domainStart) * (rangeEnd - rangeStart) / (domainEnd - domainStart));
    }

    public static float getRotation(Vector2 point1, Vector2 point2)
    {
        float angle = 0;

        if (point1.x == point2.x)
        {
            if (point1.y < point2.y)
                angle = CricketUtils.PI / 2;
            else
                angle = 3 * (CricketUtils.PI / 2);
        }
        else
            angle = Mathf.Atan((point1.y - point2.y) / (point1.x - point2.x));

        return angle;
    }

}
