/*
 * A serializable record holding a chunk's tile, tree and item lists, a world seed, or a camera
 * start point. Each constructor fills only its own group and leaves the other fields at their
 * defaults.
 */
using System.Collections.Generic;

[System.Serializable]
public class MapData
{
    public List<int> _tilesToSave;
    public List<float> _treesToSave;
    public List<float> _itemsToSave;

    public int _startX;
    public int _startY;

    public int _seed;

    public MapData(Chunk chunk)
    {
        // The lists are assigned by reference, so later changes to the chunk's lists show up here
        // until the record is serialized.
        _tilesToSave = chunk._tilesToSave;
        _treesToSave = chunk._treesToSave;
        _itemsToSave = chunk._itemsToSave;

    }

    public MapData(Generation generation)
    {
        _seed = generation.seed;
    }

    public MapData(LoadManager loadManager)
    {
        _startX = loadManager._startX;
        _startY = loadManager._startY;
    }

}
