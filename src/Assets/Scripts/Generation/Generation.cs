/*
 * Builds chunk terrain from two Perlin height curves and per-tile noise rules, using a seed that
 * each saved game keeps. Start picks or reloads the seed and derives the noise offset from it.
 * Generate uses GetMapHeight and GetStoneHeight to fill a Chunk cell by cell through GetChunkTile
 * and SetChunkTile, plants trees on the surface, then signals the chunk to finish. In the main
 * scene the slot-0 map and seed folders are wiped at start, the seed is not stored and Generate
 * does not save the chunk.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Generation : MonoBehaviour
{
    private TileInformation ti;

    public int seed;

    [Header("Map Height")]
    [Range (0,100)] public float _mapHeightValue;
    [Range(0, 100)] public float _mapSmoothness;
    public int _mapExtraHeight;

    [Header("Stone Height")]
    [Range(0, 100)] public float _stoneHeightValue;
    [Range(0, 100)] public float _stoneSmoothness;
    public int _stoneExtraHeight;

    [Header("Trees")]
    public GameObject[] _trees;

    [Header("Other")]
    public int _size;
    public bool _mainScene;

    private List<int> _mapHeights;
    private List<int> _stoneHeights;

    private int _newGame;
    private readonly float _perlinOffsetMax = 10000f;
    private Vector2 _perlinOffset;

    void Start()
    {
        if (_mainScene == true)
        {
            string path = Application.persistentDataPath + "/MapData0";
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);


            string path1 = Application.persistentDataPath + "/SeedData0";
            if (Directory.Exists(path1))
            {
                Directory.Delete(path1, true);
            }
            Directory.CreateDirectory(path1);
        }


        ti = GameObject.FindGameObjectWithTag("TileInfo").GetComponent<TileInformation>();

        _newGame = Load._newGame;

        // A random seed is drawn first and is replaced only if this game slot has a saved seed;
        // either way it is then written back.
        seed = Random.Range(-1000000, 1000000);
        if(_mainScene == false)
        {
            if (File.Exists(Application.persistentDataPath + "/SeedData" + _newGame + "/" + SaveSystem._mapPath))
            {
                load();
            }

            save();
        }

        System.Random noise = new System.Random(seed); // the saved seed gives the same caves and ores
        // The same seed always yields the same two offsets, each up to 10000.
        _perlinOffset = new Vector2((float)noise.NextDouble() * _perlinOffsetMax, (float)noise.NextDouble() * _perlinOffsetMax);
    }

    private void save()
    {
        SaveSystem.SaveSeed(this, _newGame);
    }

    private void load()
    {
        MapData mapData = SaveSystem.LoadSeed(_newGame);
        seed = mapData._seed;
    }


    /// <summary>
    /// Check Perlin generation
    /// </summary>
    public bool CheckPerlinLevel(Vector3Int tilePosition, float perlinSpeed, float perlinLevel, bool test)
    {
        // Averages samples taken at the position and at its mirror through the offset, so samples
        // of 0.6 and 0.4 give 0.5, which passes a level of 0.5.
        return (((Mathf.PerlinNoise(_perlinOffset.x + tilePosition.x * perlinSpeed, _perlinOffset.y + tilePosition.y * perlinSpeed)) + (Mathf.PerlinNoise(_perlinOffset.x - tilePosition.x * perlinSpeed, _perlinOffset.y - tilePosition.y * perlinSpeed))) / 2 >= perlinLevel);
    }

    public bool CheckPerlinEligibility(Vector3Int tilePosition, float depthMin, float depthMax, float perlinSpeed, float perlinLevel, int surfaceHeight, float zonePerlinSpeed = 0, float zonePerlinLevel = 0, float mapPerlinSpeed = 0, float mapPerlinLevel = 0)
    {
        // Check depth
        if (depthMin != -1 && depthMax != -1) // if it is not -1 then I assume it is set
        {
            // Depth counts down from the column's surface. A surface of 40 and y 30 give depth 10,
            // which passes a range of 5 to 20 because the minimum is inclusive and the maximum
            // exclusive.
            var currentDepth = surfaceHeight - tilePosition.y;

            if (currentDepth < depthMin || currentDepth >= depthMax)
                return false;
        }

        // Check Perlin noise level for overall map
        if (mapPerlinSpeed == 0 && mapPerlinLevel == 0 || CheckPerlinLevel(tilePosition, mapPerlinSpeed, mapPerlinLevel, false))
        {
            // Check Perlin noise level for zone
            if (zonePerlinSpeed == 0 && zonePerlinLevel == 0 || CheckPerlinLevel(tilePosition, zonePerlinSpeed, zonePerlinLevel, false))
            {
                // Check Perlin noise level for tile type
                if (perlinSpeed == 0 && perlinLevel == 0)
                {
                    // this mean that I do not need to check Perlin noise for this tile. 
                    // return false since this will be a filler and all Perlin noise positive results should be skipped.
                    return false;
                }

                return CheckPerlinLevel(tilePosition, perlinSpeed, perlinLevel, false);

            }
        }
        return false;
    }

    public int GetMapHeight(int x)
    {
        // Noise is sampled along x with the seed as the y coordinate, so each seed gives its own
        // curve. A value of 50 and noise of 0.4 give 20 plus _mapExtraHeight.
        return Mathf.RoundToInt(_mapHeightValue * Mathf.PerlinNoise(x / _mapSmoothness, seed)) + _mapExtraHeight;
    }

    public int GetStoneHeight(int x)
    {
        return Mathf.RoundToInt(_stoneHeightValue * Mathf.PerlinNoise(x / _stoneSmoothness, seed)) + _stoneExtraHeight;
    }

    public IEnumerator Generate(Chunk chunk)
    {
        int _x = chunk._position.x;
        int _y = chunk._position.y;

        // These lists are fields shared by every call. Generate runs to its end without yielding,
        // so calls never interleave.
        _mapHeights = new List<int>();
        for (int i = _x; i < _x + _size; i++)
        {
            _mapHeights.Add(GetMapHeight(i));
        }

        _stoneHeights = new List<int>();
        for (int i = _x; i < _x + _size; i++)
        {
            _stoneHeights.Add(GetStoneHeight(i));
        }

        for (int x = _x; x <= _size + _x - 1; x++)
        {
            // Rows run from the chunk's bottom up to one below the surface height, so a chunk
            // lying wholly above the surface gets no tiles.
            for(int y = _y; y < _mapHeights[x - _x]; y++)
            {
                // Layers run in order, and a cell is written only while GetChunkTile reports it
                // empty, so the first layer whose range covers y wins.
                for (int i = 0; i <= 2; i++)
                {
                    long s = 0;
                    long e = 0;
                    if (i == 0)
                    {
                        // Layer 0 covers y between stone height + map height - 10 and map height -
                        // 1, with both bounds exclusive.
                        s = _stoneHeights[x - _x] + _mapHeights[x - _x] - 10;
                        e = -2 + _mapHeights[x - _x] + 1;
                    }
                    else if (i == 1)
                    {
                        // Layer 1 covers only y = map height - 1, the surface tile.
                        s = -1 + _mapHeights[x - _x] - 1;
                        e = -1 + _mapHeights[x - _x] + 1;
                    }
                    else if (i == 2)
                    {
                        // Layer 2's lower bound lies far below any row, so it fills every cell
                        // still empty below the surface.
                        s = -100000000 + _mapHeights[x - _x] - 1;
                        e = -1 + _mapHeights[x - _x] + 1;
                    }

                    if (y > s && y < e && chunk.GetChunkTile(new Vector3Int(x, y, 0)) == -1)
                    {
                        chunk.SetChunkTile(new Vector3Int(x, y, 0), ti._tile[i], false);
                        if (i == 1)
                        {
                            // Random.Range(0, n) is 0 with a chance of 1 in n, so a _treeChance of
                            // 20 plants a tree on about one surface tile in 20.
                            if (Random.Range(0, chunk._treeChance) == 0)
                            {
                                int type = 0;

                                if (_mainScene == false)
                                {
                                    if (chunk._backGround == true)
                                    {
                                        type = 1;
                                    }
                                }
                                else
                                {
                                    type = Random.Range(0,2);
                                }

                                chunk.SpawnTree(_trees[type], new Vector3Int(x, y + 7, 0));
                            }
                        }
                    }
                }

                //SPAWN OTHERS
                for (int i = 3; i < ti._tile.Length; i++)
                {
                    // Tile types from index 3 on are checked in order, and a later match
                    // overwrites an earlier one; the surface row is never changed here.
                    if (CheckPerlinEligibility(new Vector3Int(x, y, 0), ti._depthMin[i], ti._depthMax[i], ti._perlinSpeed[i], ti._perlinLevel[i], _mapHeights[x - _x], 0, 0, 0, 0) == true && _mapHeights[x - _x] - 1 != y)
                    {
                        // A null entry empties the cell in foreground chunks, while background
                        // chunks keep their base tile.
                        if(ti._tile[i] == null)
                        {
                            if(chunk._backGround == false)
                            {
                                chunk.SetChunkTile(new Vector3Int(x, y, 0), null, false);
                            }
                        }
                        else
                        {
                            chunk.SetChunkTile(new Vector3Int(x, y, 0), ti._tile[i], false);
                        }    
                    }
                }

                // After _size rows the row counter jumps to the surface height and the loop's
                // increment ends the column, so with _y 16 and size 16 the column stops after y
                // 31.
                if (y - _y == _size - 1)
                {
                    y = _mapHeights[x - _x];
                }
            }
        }

        chunk.SetChunkTile(new Vector3Int(0, 0, 0), ti._tile[1], true);
        if(_mainScene == false)
        {
            chunk.Save();
        }

        yield break;
    }
}
