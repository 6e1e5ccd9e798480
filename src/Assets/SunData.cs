/*
 * Serializable light and time values; each constructor fills only the fields taken from its own
 * source and leaves the rest at 0.
 */
using UnityEngine;

[System.Serializable]
public class SunData
{
    public float _timeCounter;
    public float _torchLight;
    public float _sunLight;

    public SunData(SunMovement sunMovement)
    {
        _timeCounter = sunMovement._timeCounter;
    }

    public SunData(SunLight sunLight)
    {
        _torchLight = sunLight._torchLight;
        _sunLight =  sunLight._sunLight;
    }
}
