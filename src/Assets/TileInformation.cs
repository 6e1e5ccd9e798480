/*
 * Holds inspector-set tiles together with depth and Perlin float arrays; it has no behaviour of
 * its own.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileInformation : MonoBehaviour
{
    public Tile[] _tile;
    public float[] _depthMin;
    public float[] _depthMax;
    public float[] _perlinSpeed;
    public float[] _perlinLevel;
}
