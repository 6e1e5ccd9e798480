/*
 * Sets Unity's target frame rate to 60 on Awake.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
