/*
 * Streams chunk objects in and out around the camera view. Awake picks the foreground or
 * background chunk root and reads the main-scene flag from Generation. Start fixes a start point
 * from the camera's top-right world corner, or from a saved one outside the main scene, and then
 * saves it. Each Update recomputes a border rectangle, unloads root children outside it, and
 * instantiates the chunk prefab at every grid point inside it that no child already occupies.
 * UpdateBorders must run first, because both later steps read the borders.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    /// <summary>
    /// Truncated world coordinates that widen the left and bottom borders; MapData copies them for
    /// saving.
    /// </summary>
    [HideInInspector] public int _startX;
    [HideInInspector] public int _startY;

    private Generation g;

    private bool _mainScene;
    private bool _exists;

    public GameObject _chunk;
    private GameObject _chunkRoot;

    public bool _background;

    private int _leftBorder;
    private int _rightBorder;
    private int _botBorder;
    private int _topBorder;

    /// <summary>
    /// Save-slot number taken from Load._newGame; it is part of the camera save folder name.
    /// </summary>
    private int _newGame;

    private int _size;

    private Camera _mainCamera;

    private void Awake()
    {
        _mainCamera = Camera.main;
        g = GameObject.FindGameObjectWithTag("Generation").GetComponent<Generation>();

        if (_background)
        {
            _chunkRoot = GameObject.FindGameObjectWithTag("BackGroundChunkRoot");
        }
        else
        {
            _chunkRoot = GameObject.FindGameObjectWithTag("ChunkRoot");
        }

        _mainScene = g._mainScene;
    }
  
    void Start()
    {
        _newGame = Load._newGame;
        _size = g._size;

        Vector3 vec3 = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        
        // Only outside the main scene can a saved start point replace the camera corner, and only
        // if the slot's file exists.
        if (System.IO.File.Exists(Application.persistentDataPath + "/CameraPosData" + _newGame + "/" + SaveSystem._mapPath) && !_mainScene)
        {
            MapData mapData = SaveSystem.LoadCameraStartPos(_newGame);
            vec3.x = mapData._startX;
            vec3.y = mapData._startY;
        }
       
        // The casts truncate toward zero, so 12.7 becomes 12 and -3.4 becomes -3.
        _startX = (int)vec3.x;
        _startY = (int)vec3.y;

        if (!_mainScene)
        {
            Save();
        }

    }

    void Update()
    {
        UpdateBorders();
        UnloadChunk();
        LoadChunk();
     
    }

    private void Save()
    {
        SaveSystem.SaveCameraStartPos(this,_newGame);
    }

    private void ListChunks()
    {
        // Rebuilt on every call so that it matches the root's current children. Z is dropped, so
        // later matching compares only x and y.
        _chunks = new System.Collections.Generic.List<Vector3>();

        foreach (Transform t in _chunkRoot.transform)
        {
            Vector3 v = t.GetComponent<Chunk>()._position;
            _chunks.Add(new Vector3(v.x,v.y,0));
        }

    }

    private void UpdateBorders()
    {
        Vector3 vec3 = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        // Borders are padded by two chunk sizes, and the left one also subtracts twice the start
        // X. Example: corner x 20, start X 20 and size 16 give right 52 and left 20 - 40 - 32 =
        // -52.
        _rightBorder = (int)vec3.x + _size * 2;
        _topBorder   = (int)vec3.y + _size * 2;
        _leftBorder  = (int)vec3.x - _startX * 2 - _size * 2;
        _botBorder   = (int)vec3.y - _startY * 2 + _size * 5;

        // The main scene replaces the vertical range: bottom five chunk sizes below the corner,
        // top raised by twice the start Y.
        if (_mainScene)
        {
            _botBorder = (int)vec3.y - _size * 5; 
            _topBorder = (int)vec3.y + _startY * 2;
        }

    }

    private System.Collections.Generic.List<Vector3> _chunks;

    
    private void LoadChunk()
    {
        ListChunks();

        // Rounds _leftBorder up to a multiple of _size one unit at a time, for at most _size
        // steps; setting i to _size ends the loop. With size 16, -52 % 16 is -4 in C#, so it steps
        // up to -48.
        for(int i = 0; i < _size; i++)
        {
            if(_leftBorder % _size == 0)
            {
                i = _size;
            }
            else
            {
                _leftBorder = _leftBorder + 1;
            }
        }

        for (int i = 0; i < _size; i++)
        {
            if (_botBorder % _size == 0)
            {
                i = _size;
            }
            else
            {
                _botBorder = _botBorder + 1;
            }
        }

        // Grid points start on the aligned borders and advance by _size; the right and top bounds
        // are exclusive.
        for (int i = _leftBorder; i < _rightBorder; i += _size)
        {
            for (int j = _botBorder; j < _topBorder; j += _size)
            {
                _exists = false;

                // A linear scan for each grid point, so cost grows with chunk count times cell
                // count.
                for (int x = 0; x < _chunks.Count; x++)
                {
                    Vector3 vec3 = _chunks[x];

                    if (vec3.x == i && vec3.y == j)
                    {
                        _exists = true;
                    }
                }

                if (_exists == false)
                {
                    // Parenting under the chunk root makes ListChunks see this chunk on the next
                    // frame, so it is not spawned twice.
                    Instantiate(_chunk, new Vector3Int(i, j, 0), transform.rotation, _chunkRoot.transform);
                }
            }
        }
    }
 
    /// <summary>
    /// Calls Unload on every current child of the chunk root, regardless of borders.
    /// </summary>
    public void UnloadAll()
    {
        foreach(Transform t in _chunkRoot.transform)
        {
            t.GetComponent<Chunk>().Unload();
        }
    }

    /// <summary>
    /// Runs before LoadChunk rounds the left and bottom borders, so it tests this frame's unrounded
    /// values. The comparisons are inclusive, so a chunk exactly on a border stays.
    /// </summary>
    private void UnloadChunk()
    {
        // Chunks are collected first and unloaded afterwards, so the Transform enumeration is
        // finished before any Unload runs.
        System.Collections.Generic.List<Chunk> _chunksToDelete = new System.Collections.Generic.List<Chunk>();

        foreach (Transform t in _chunkRoot.transform)
        {
            Chunk c = t.GetComponent<Chunk>();
            Vector3 pos = c._position;

           if(c != null)
            {
                if(pos.x < _leftBorder || pos.x > _rightBorder || pos.y < _botBorder || pos.y > _topBorder)
                {
                    _chunksToDelete.Add(c);
                }
            }
        }

        foreach(Chunk c in _chunksToDelete)
        {
            if(c != null)
            {
                c.Unload();
            }
        }
    }
}
