/*
 * Gives a background layer parallax by offsetting it by a fraction of the camera's position. When
 * the camera passes one layer width beyond the layer's anchor, the anchor jumps two widths, so the
 * layer leapfrogs ahead for endless horizontal scrolling. The width comes from tilemap or sprite
 * renderer bounds.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    /// <summary>
    /// 0 keeps the layer fixed in the world, and 1 moves it fully with the camera.
    /// </summary>
    public float _parallaxEffectX;
    public float _parallaxEffectY;
    public float _addedHeight;
    public bool _tilemap;

    private Camera _mainCamera;

    private float _length;
    private float _startposX;
    private float _startposY;

    private void Awake()
    {
        _mainCamera = Camera.main;
    }

    void Start()
    {
        _startposX = transform.position.x;
        _startposY = transform.position.y;

        if (_tilemap)
        {
            _length = GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().bounds.size.x;
        }
        else
        {
            _length = GetComponent<SpriteRenderer>().bounds.size.x;
        }

    }

    void Update()
    {

        // tempX is how far the camera has moved relative to the layer. Example: length 20, effect
        // 0.5 and anchor 0 trigger a jump once camera x passes 40, and the anchor becomes 40.
        float tempX = _mainCamera.transform.position.x * (1 - _parallaxEffectX);
        float distX = _mainCamera.transform.position.x * (_parallaxEffectX);
        // Vertical motion has no wrapping; it only scales the camera's Y and adds _addedHeight.
        float distY = _mainCamera.transform.position.y * (_parallaxEffectY);

        transform.position = new Vector3(_startposX + distX, _startposY + distY + _addedHeight, transform.position.z);
        
        if (_tilemap)
        {
            if (tempX > _startposX + _length)
            {
                _startposX += _length * 2;
            }

            else if (tempX < _startposX - _length)
            {
                _startposX -= _length * 2;
            }
        }
        else
        {
            if (tempX > _startposX + _length)
            {
                // Sprites jump three units less than two widths, so neighbouring copies overlap
                // slightly.
                _startposX += _length * 2 - 3;
            }

            else if (tempX < _startposX - _length)
            {
                _startposX -= _length * 2 - 3;
            }
        }
    }
}
