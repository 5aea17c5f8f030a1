/*
 * Builds static sine and cosine tables for whole degrees 0 to 359, once. The arrays are null until
 * initSenCos is called, and later calls do nothing.
 */
using UnityEngine;

public class TablaSenoCoseno
{
    public static float[] SenArray;
    public static float[] CosArray;

    private static bool hasInstanced = false;
    public static void initSenCos()
    {

        if (!hasInstanced)
        {
            SenArray = new float[360];
            CosArray = new float[360];
            for (int i = 0; i < 360; i++)
            {
                SenArray[i] = Mathf.Sin(i * Mathf.Deg2Rad);
                CosArray[i] = Mathf.Cos(i * Mathf.Deg2Rad);
            }
            hasInstanced = true;
        }
    }
}
