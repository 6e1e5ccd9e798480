/*
 * A square tilemap chunk either rebuilds itself from saved map data or asks Generation to fill it,
 * then writes its tiles, trees and dropped items back to disk on Unload. Saved data are flat
 * lists: three ints per tile, six floats per tree and four floats per item. _canSave is false
 * while generation or loading runs and turns true only when that work ends, so Unload does nothing
 * for a chunk that is still being built. Foreground and background chunks at the same origin save
 * under different names through the 0 or 1 suffix in _backGroundRoot.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Chunk : MonoBehaviour
{
    private Generation g;
    private TileInformation ti;
    private ItemRegistry ir;

    public Tilemap _chunk;
    [Range(0, 100)] public int _treeChance;
    public bool _backGround;
    public GameObject _treeRoot;

    [HideInInspector] public Vector3Int _position;
    [HideInInspector] public List<int> _tilesToSave;
    [HideInInspector] public List<float> _treesToSave;
    [HideInInspector] public List<float> _itemsToSave;
    private string _saveName;
    private bool _canSave;
    private int _newGame;
    private int _backGroundRoot;


    private int _size;
    private float _red;
    private float _green;
    private GameObject _itemsRoot;

    void Awake()
    {
        g = GameObject.FindGameObjectWithTag("Generation").GetComponent<Generation>();
        ti = GameObject.FindGameObjectWithTag("TileInfo").GetComponent<TileInformation>();

        // The item registry is looked up only outside the main scene, and item saving and loading
        // are skipped there too.
        if(g._mainScene == false)
        {
            ir = GameObject.FindGameObjectWithTag("ItemRegistry").GetComponent<ItemRegistry>();
        }

        _itemsRoot = GameObject.FindGameObjectWithTag("ItemsRoot");
    }

    void Start()
    {
        _size = g._size;
        _backGroundRoot = 0;
        if (_backGround == true)
        {
            _backGroundRoot = 1;
        }

        _red = 0;
        _green = 0.7f;

        _newGame = Load._newGame;
        _canSave = true;

        SetPosition();

        // The path is MapData plus the game number, then the map path, a dot, the "x,y" origin and
        // the suffix, so a foreground chunk at (32,-16) ends in ".32,-160". Loading happens only
        // outside the main scene.
        if (File.Exists(Application.persistentDataPath + "/MapData" + _newGame + "/" + SaveSystem._mapPath + "." + _saveName + _backGroundRoot) && g._mainScene == false)
        {
            // Trees load at once, tiles load one column per frame, and items load after half a
            // second.
            loadTrees();
            StartCoroutine(loadMap());

            if(_backGround == false)
            {
                StartCoroutine(loadItems());
            }
        }
        else
        {
            generation();
        }


        
    }

    private void SetPosition()
    {
        Vector2 size = GetComponent<BoxCollider2D>().size;
        size.x = _size;
        size.y = _size;
        GetComponent<BoxCollider2D>().size = size;

        Vector2 offset = GetComponent<BoxCollider2D>().offset;
        // This uses integer division, so a _size of 16 gives an offset of 8 and centres the
        // collider on a chunk that extends up and right from its origin.
        offset.x = _size / 2;
        offset.y = _size / 2;
        GetComponent<BoxCollider2D>().offset = offset;

        // The cast truncates toward zero. _position is the chunk's world origin and is used to
        // turn world tile positions into local ones.
        _position = new Vector3Int((int)this.transform.position.x, (int)this.transform.position.y, 0);
        _saveName = _position.x + "," + _position.y;
    }

    public void Unload()
    {
        if(_canSave == true)
        {
            Save();

            Destroy(this.gameObject);
        }
    }

    public void Save()
    {   
        GetMapSaveList();

        GetTreeSaveList();

        if(_backGround == false && g._mainScene == false)
        {
            GetItemSaveList();
        }

        SaveSystem.SaveMap(this, _saveName + _backGroundRoot, _newGame);
    }

    private void GetMapSaveList()
    {
        _tilesToSave = new List<int>();
        // Each cell adds x, y and a tile index in local coordinates, so a chunk of size 16 gives
        // 768 ints.
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                _tilesToSave.Add(x);
                _tilesToSave.Add(y);

                int save = -1;
                // There is no break, so if several entries match, the highest index wins; -1 marks
                // an empty cell.
                for (int i = 0; i < ti._tile.Length; i++)
                {
                    if (_chunk.GetTile(new Vector3Int(x, y, 0)) == ti._tile[i])
                    {
                        save = i;
                    }
                }
                _tilesToSave.Add(save);
            }
        }
    }

    private void GetTreeSaveList()
    {
        _treesToSave = new List<float>();
        foreach (Transform tree in _treeRoot.transform)
        {
            Vector3 position = tree.position;
            Color color = tree.GetComponent<SpriteRenderer>().color;

            float x = position.x;
            float y = position.y;
            float blue = color.b;

            int background = 0;
            int type = 0;

            float z = tree.rotation.z;

            // A tree with no children is stored as type 1, so loadTrees can remove the child after
            // recreating the tree.
            if (tree.childCount == 0)
            {
                type = 1;
            }


            if (_backGround == true)
            {
                background = 1;
            }

            _treesToSave.Add(x);
            _treesToSave.Add(y);
            _treesToSave.Add(blue);

            _treesToSave.Add(background);
            _treesToSave.Add(type);

            // Stores the z component of the rotation quaternion, which loadTrees writes back
            // directly.
            _treesToSave.Add(z);
        }
    }

    private void GetItemSaveList()
    {
        _itemsToSave = new List<float>();
        // _itemsRoot is shared by all chunks, so each item is first mapped to the origin of the
        // chunk it lies in.
        foreach (Transform child in _itemsRoot.transform)
        {
            Vector3Int rounded_pos = new Vector3Int((int)child.position.x, (int)child.position.y, 0);

            // Steps down to the nearest multiple of _size. With size 16, x 37 becomes 32, and x -5
            // becomes -16 because C# remainders keep the sign.
            for (int i = 0; i < _size; i++)
            {
                if(rounded_pos.x % _size == 0)
                {
                    break;
                }

                rounded_pos.x -= 1;
            }
            for (int i = 0; i < _size; i++)
            {
                if (rounded_pos.y % _size == 0)
                {
                    break;
                }

                rounded_pos.y -= 1;
            }

            // Only items inside this chunk are saved and then destroyed; items in other chunks are
            // left alone.
            if (rounded_pos == _position)
            {
                string loads = "";

                // The digit before the index names the list: 1 for blocks, 2 for tools, 3 for
                // items. A later list that also matches the sprite overwrites the code.
                for (int i = 0; i < ir._blocks.Length; i++)
                {
                    if (child.GetComponent<SpriteRenderer>().sprite == ir._blocks[i].GetComponent<SpriteRenderer>().sprite)
                    {
                        loads = "1" + i;
                        break;
                    }
                }
                for (int i = 0; i < ir._tools.Length; i++)
                {
                    if (child.GetComponent<SpriteRenderer>().sprite == ir._tools[i].GetComponent<SpriteRenderer>().sprite)
                    {
                        loads = "2" + i;
                        break;
                    }
                }
                for (int i = 0; i < ir._items.Length; i++)
                {
                    if (child.GetComponent<SpriteRenderer>().sprite == ir._items[i].GetComponent<SpriteRenderer>().sprite)
                    {
                        loads = "3" + i;
                        break;
                    }
                }


                // Splits the code back apart, so "214" gives type 2 and id 14.
                int type = int.Parse(loads[0].ToString());
                int id = int.Parse(loads.Substring(1));

                _itemsToSave.Add(child.position.x);
                _itemsToSave.Add(child.position.y);

                _itemsToSave.Add(type);
                _itemsToSave.Add(id);

                Destroy(child.gameObject);
            }
        }
    }

    private void generation()
    {
        _canSave = false;
        // _canSave returns to true when Generate calls SetChunkTile with last set.
        StartCoroutine(g.Generate(this));
    }

    private IEnumerator loadMap()
    {
        MapData mapData = SaveSystem.LoadMap(_saveName + _backGroundRoot, _newGame);
        _tilesToSave = mapData._tilesToSave;
        _treesToSave = mapData._treesToSave;

        int old = 0;
        // Triples are stored column by column, so yielding whenever x changes spreads the load
        // over one frame per column.
        for (int i = 0; i < _tilesToSave.Count; i += 3)
        {
               
            if(_tilesToSave[i + 2] != -1)
            {
                _chunk.SetTile(new Vector3Int(_tilesToSave[i], _tilesToSave[i + 1], 0), ti._tile[_tilesToSave[i + 2]]);
            }

            if (old != _tilesToSave[i])
            {
                yield return null;
            }
            
            old = _tilesToSave[i];
        }
        
        // Foreground chunks wait for loadItems to turn saving back on.
        if (_backGround == true)
        {
            _canSave = true;    
        }
    }

    private void loadTrees()
    {
        _canSave = false;

        MapData mapData = SaveSystem.LoadMap(_saveName + _backGroundRoot, _newGame);
        _treesToSave = mapData._treesToSave;

        //blue
        List<float> blue = new List<float>();
        //asset
        List<GameObject> asset = new List<GameObject>();
        //type
        List<int> type = new List<int>();
        //z
        List<float> z = new List<float>();

        for (int i = 0; i < _treesToSave.Count; i += 6)
        {
            // The saved background flag at offset 3 selects the prefab in g._trees, the same index
            // Generate uses for the tree type.
            Instantiate(g._trees[(int)_treesToSave[i + 3]], new Vector3(_treesToSave[i], _treesToSave[i + 1]), transform.rotation, _treeRoot.transform);

            blue.Add(_treesToSave[i + 2]);  
            type.Add((int)_treesToSave[i + 4]);
            z.Add(_treesToSave[i + 5]);
        }

        // Children are paired with the saved lists by order, so the i-th child of _treeRoot gets
        // the i-th saved blue, type and rotation.
        foreach (Transform child in _treeRoot.transform)
        {
            asset.Add(child.gameObject);
        }

        for (int i = 0; i < asset.Count; i++)
        {
            Color color = asset[i].GetComponent<SpriteRenderer>().color;
            color.r = _red;
            color.g = _green;
            color.b = blue[i];
            
            // Foreground trees have a child sprite that takes the same colour.
            if (_backGround == false)
            {
                asset[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
                asset[i].GetComponent<SpriteRenderer>().color = color;

            }
            asset[i].GetComponent<SpriteRenderer>().color = color;


            Quaternion rot = asset[i].transform.rotation;
            rot.z = z[i];
            asset[i].transform.rotation = rot;


            // Type 1 marks a tree that had no child when it was saved, so the recreated child is
            // removed.
            if (type[i] == 1 && _backGround == false)
            {
                Destroy(asset[i].transform.GetChild(0).gameObject);
            }
        }
        
    }

    private IEnumerator loadItems()
    {
        yield return new WaitForSeconds(0.5f);

        MapData mapData = SaveSystem.LoadMap(_saveName + _backGroundRoot, _newGame);
        _itemsToSave = mapData._itemsToSave;

        for (int i = 0; i < _itemsToSave.Count; i += 4)
        {
            // Convert.ToInt64 rounds to the nearest whole number, with halves going to even, so
            // items land on whole coordinates.
            Vector3 pos = new Vector3(System.Convert.ToInt64(_itemsToSave[i]), System.Convert.ToInt64(_itemsToSave[i + 1]), 0);

            int type = (int)_itemsToSave[i + 2];
            int id = (int)_itemsToSave[i + 3];

            // The type codes match GetItemSaveList (1 blocks, 2 tools, 3 items), and any other
            // value creates nothing.
            switch (type)
            {
                case 1:
                    Instantiate(ir._blocks[id], pos, transform.rotation, _itemsRoot.transform);
                    break;

                case 2:
                    Instantiate(ir._tools[id], pos, transform.rotation, _itemsRoot.transform);
                    break;

                case 3:
                    Instantiate(ir._items[id], pos, transform.rotation, _itemsRoot.transform);
                    break;
            }
        }

        _canSave = true;
    }

    public void SpawnTree(GameObject Tree, Vector3Int pos)
    {
        Instantiate(Tree, pos, transform.rotation, _treeRoot.transform);
    }

    private void SetTreesColor()
    {
        foreach (Transform child in _treeRoot.transform)
        {

            Color color = child.GetComponent<SpriteRenderer>().color;
            color.r = _red;
            color.g = _green;
            // Trees get red 0, green 0.7 and a random blue from 0.5 to 0.8; blue is the value
            // saved and restored for each tree.
            color.b = UnityEngine.Random.Range(0.5f, 0.8f);

            Quaternion rot = child.GetComponent<Transform>().rotation;
            // Tilts the tree slightly left or right by writing a quaternion z with a magnitude
            // from 0.01 to 0.017.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                rot.z = UnityEngine.Random.Range(0.01f, 0.017f);
            }
            else
            {
                rot.z = UnityEngine.Random.Range(-0.017f, -0.01f);
            }
            child.GetComponent<Transform>().rotation = rot;


            if (_backGround == false)
            {
                child.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;

            }
            child.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void SetChunkTile(Vector3Int pos, Tile tile, bool last)
    {
        // A call with last set is the end-of-generation signal. The position and tile are ignored,
        // saving is turned on and the trees are coloured.
        if(last == true)
        {
            _canSave = true;

            SetTreesColor();
            return;
        }

        // The world tile position minus the chunk origin gives the local tilemap cell.
        Vector3Int pos_ = pos - this._position;

        _chunk.SetTile(pos_, tile);
    }

    public int GetChunkTile(Vector3Int pos)
    {
        int save = -1;

        Vector3Int pos_ = pos - this._position;

        for (int i = 0; i < ti._tile.Length; i++)
        {
            // Index 4 is never reported, so a cell holding that tile reads as empty (-1) to
            // Generate.
            if (_chunk.GetTile(pos_) == ti._tile[i] && i != 4)
            {
                save = i;
            }
        }

        return save;
    }


}
