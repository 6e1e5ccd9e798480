/*
 * Scatters star tiles over three tilemaps at Start, using one pass per tilemap with its own tile,
 * across columns 0 to _width and rows 0 to _height.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Stars : MonoBehaviour
{
    public Tilemap _foreGround1;
    public Tilemap _foreGround2;
    public Tilemap _foreGround3;

    public Tile _star1;
    public Tile _star2;
    public Tile _star3;

    public float _height;
    public float _width;

    public bool _mainMenu;

    private void Start()
    {
        if(_mainMenu)
        {
            // The main menu always uses a 70-row field, overriding the inspector value.
            _height = 70;
        }
        Generation();
    }

    private void Generation()
    {
        for (int x = 0; x <= _width; x++)
        {
            for (int y = 0; y <= _height; y++)
            {
                // The int overload returns 0 to 19, so a star is placed only when rand is 0 or 1,
                // about 2 checks in 20. A larger value adds 1 to y, which together with the loop's
                // own step skips the next row; for example, rand 7 at y 4 moves on to y 6.
                float rand = Random.Range(0,20);
                if(rand > 1)
                {
                    y += 1;
                }
                else if(rand == 4)
                {
                    x += 1;
                }
                else {
                    _foreGround1.SetTile(new Vector3Int(x, y, 0), _star1);
                }
            }
        }
        for (int x = 0; x <= _width; x++)
        {
            for (int y = 0; y <= _height; y++)
            {
                float rand = Random.Range(0,20);
                if(rand > 1)
                {
                    y += 1;
                }
                else if(rand == 4)
                {
                    x += 1;
                }
                else {
                    _foreGround2.SetTile(new Vector3Int(x, y, 0), _star2);
                }
            }
        }
        for (int x = 0; x <= _width; x++)
        {
            for (int y = 0; y <= _height; y++)
            {
                float rand = Random.Range(0,20);
                if(rand > 1)
                {
                    y += 1;
                }
                else if(rand == 4)
                {
                    x += 1;
                }
                else {
                    _foreGround3.SetTile(new Vector3Int(x, y, 0), _star3);
                }
            }
        }
    }
}
