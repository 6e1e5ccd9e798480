/*
 * Holds the block, tool and item prefabs that item codes index.
 */
using UnityEngine;

public class ItemRegistry : MonoBehaviour
{
    [Header("Blocks")]
    public GameObject[] _blocks;
    [Header("Tools")]
    public GameObject[] _tools;
    [Header("Items")]
    public GameObject[] _items;
}
