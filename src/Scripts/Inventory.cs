/*
 * Keeps an eight-entry hotbar of item codes and stack counts, draws it onto UI slot buttons, and
 * lets the player select, drag, split, merge, swap and drop stacks. An item code is a category
 * digit (1 for blocks, 2 for tools, 3 for items) followed by an index into the matching
 * ItemRegistry array. ItemsSprite and Drop decode a code, and GetCurrentItem rebuilds one from a
 * sprite. Slot clicks arrive through SlotButton, while Update advances the hold timer, the
 * double-click timer and the dragged-stack follower that SlotButton and Follow read. Every
 * UpdateSlots call redraws the slots and then calls SaveInventory.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Parallel lists: _slots[i] holds the item code in slot i and _itemNumber[i] holds its stack
    /// count. A count of 0 makes UpdateSlots reset the code to _nothing.
    /// </summary>
    [HideInInspector] public List<string> _slots = new List<string>();
    [HideInInspector] public List<int> _itemNumber = new List<int>();
    public BlockPlacement bp;
    public HoldingItem hi;
    public ItemRegistry ir;
    public GameObject _itemsRoot;
    public GameObject _slotsRoot;
    /// <summary>
    /// Slot UI objects in child order under _slotsRoot. The last one is the mouse slot, so loops
    /// over real slots stop at Count - 1.
    /// </summary>
    List<GameObject> _gameObjects = new List<GameObject>();

    /// <summary>
    /// _follow is true while the mouse slot carries a stack. _full stays true after AddItem when no
    /// slot could take the item.
    /// </summary>
    [HideInInspector] public bool _follow, _full;
    /// <summary>
    /// Code of the item in the selected slot, or _nothing.
    /// </summary>
    [HideInInspector] public string _currentItem;
    [HideInInspector] public int _currentPosition;

    //Private
    private bool _doubleClick, _startTimer, _swaped;
    /// <summary>
    /// _timer counts how long the left button has been held. _clicktimer counts time since a slot
    /// click, for double-click detection.
    /// </summary>
    private float _timer, _clicktimer;
    /// <summary>
    /// _followSpritePosition is the code of the carried stack, and _nothing is the empty-slot code
    /// set in Start.
    /// </summary>
    private string _followSpritePosition, _nothing;
    /// <summary>
    /// _preSpritePosition is the slot the carried stack came from and _preItemNumber is its count.
    /// _preSlot is the last clicked slot for double clicks (-1 for none), and _newGame is the save
    /// number.
    /// </summary>
    private int _preSpritePosition, _preItemNumber, _preSlot, _newGame;

    //drag item //drop item //change items
    private GameObject _mouseSlot;

    void Awake()
    {
        foreach (Transform child in _slotsRoot.transform)
        {
            _gameObjects.Add(child.gameObject);
        }

        // The mouse slot must be the last child of _slotsRoot.
        _mouseSlot = _gameObjects[_gameObjects.Count - 1];
    }

    void Start()
    {
        // ItemsSprite decodes "30" as category 3, index 0, so empty slots show the sprite of
        // _items[0].
        _nothing = "30";
        // Save number chosen in the menu; it selects which save LoadInventory and SaveInventory
        // use.
        _newGame = Load._newGame;
        _preSlot = -1;

        // On empty lists these Inserts append in order, giving default counts that LoadInventory
        // replaces when a save exists.
        _itemNumber.Insert(0, 1);
        _itemNumber.Insert(1, 4);
        _itemNumber.Insert(2, 8);
        _itemNumber.Insert(3, 3);
        _itemNumber.Insert(4, 1000);
        _itemNumber.Insert(5, 1000);
        _itemNumber.Insert(6, 1000);
        _itemNumber.Insert(7, 1000);

        //hardcode
        _slots.Insert(0, "23");
        _slots.Insert(1, "11");
        _slots.Insert(2, "12");
        _slots.Insert(3, "13");
        _slots.Insert(4, "20");
        _slots.Insert(5, "21");
        _slots.Insert(6, "22");
        _slots.Insert(7, "10");

        // UpdateSlots ends with SaveInventory, so loading comes first to keep the stored lists
        // instead of passing the defaults to it.
        LoadInventory();
        UpdateSlots();

        // Tints the selected colour of each real slot button, skipping the mouse slot.
        for (int i = 0; i < _gameObjects.Count - 1; i++)
        {
            ColorBlock cb = _gameObjects[i].gameObject.transform.GetChild(0).GetComponent<Button>().colors;
            cb.selectedColor = new Color(0.5f, 0.5f, 3);
            _gameObjects[i].gameObject.transform.GetChild(0).GetComponent<Button>().colors = cb;
        }

        _currentItem = GetCurrentItem();
        hi.changeHoldedItem();
    }

    void Update()
    {
        MousePressed();

        if (_follow)
            Follow();

        // _clicktimer keeps running from the first slot click; SlotButton resets it to 0 rather
        // than stopping it.
        if(_doubleClick)
            _clicktimer += Time.deltaTime;
    }

    /// <summary>
    /// Finds the selected slot's code by comparing its sprite with each registry entry (blocks,
    /// then tools, then items) and returns the category digit plus index of the first match; a
    /// match at _tools[2], for example, gives "22". Entries that share a sprite resolve to the
    /// earliest one, and no match returns _nothing.
    /// </summary>
    string GetCurrentItem()
    {
        for (int i = 0; i < ir._blocks.Length; i++)
        {
            if (ir._blocks[i].GetComponent<SpriteRenderer>().sprite == ItemsSprite(_slots[_currentPosition]))
            {
                return "1" + i;
            }
        }
        for (int i = 0; i < ir._tools.Length; i++)
        {
            if (ir._tools[i].GetComponent<SpriteRenderer>().sprite == ItemsSprite(_slots[_currentPosition]))
            {
                return "2" + i;
            }
        }
        for (int i = 0; i < ir._items.Length; i++)
        {
            if (ir._items[i].GetComponent<SpriteRenderer>().sprite == ItemsSprite(_slots[_currentPosition]))
            {
                return "3" + i;
            }
        }
        return _nothing;
    }

    /// <summary>
    /// Redraws every real slot from the lists. A positive count shows the sprite and a count badge.
    /// A count of 0 or less clears the code to _nothing, hides the badge and, if it is the selected
    /// slot, clears _currentItem. The lists need at least as many entries as there are real slots.
    /// </summary>
    public void UpdateSlots()
    {
        //make the inventory show the image and the number of items if more than 0 else show nohting

        for (int i = 0; i < _gameObjects.Count - 1; i++)
        {
            if (_itemNumber[i] > 0)
            {
                // Hierarchy used here: slot > button > icon image > badge > text.
                _gameObjects[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ItemsSprite(_slots[i]);
                _gameObjects[i].gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + _itemNumber[i];
                _gameObjects[i].gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                _slots[i] = _nothing;
                _gameObjects[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ItemsSprite(_nothing);
                _gameObjects[i].gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);

                if (_currentPosition == i)
                {
                    _currentItem = _nothing;
                    hi.changeHoldedItem();
                }
            }
        }
        SaveInventory();
    }

    /// <summary>
    /// Handles a click on slot x. It highlights the slot, detects a double click that drops one
    /// item and refreshes the held item. It then either places the carried stack (when _follow is
    /// set) or, after a left-button hold of more than 0.5 s, picks up the slot's stack.
    /// </summary>
    public void SlotButton(int x)
    {
        _currentPosition = x;

        for (int i = 0; i < _gameObjects.Count - 1; i++)
        {
            ColorBlock cb2 = _gameObjects[i].gameObject.transform.GetChild(0).GetComponent<Button>().colors;
            cb2.normalColor = new Color(0, 0, 0);
            _gameObjects[i].gameObject.transform.GetChild(0).GetComponent<Button>().colors = cb2;
        }

        ColorBlock cb = _gameObjects[x].gameObject.transform.GetChild(0).GetComponent<Button>().colors;
        cb.normalColor = new Color(0.5f, 0.5f, 3);
        _gameObjects[x].gameObject.transform.GetChild(0).GetComponent<Button>().colors = cb;
        _swaped = false;

        // Double click: a second click on the same non-empty slot within 0.2 s drops one item. A
        // click on another slot restarts timing, and a repeat after more than 0.5 s resets the
        // timer.
        _doubleClick = true;
        if (_slots[x] != _nothing)
        {
            if (x == _preSlot && _clicktimer < 0.2f)
            {
                DropItem(x);
                _preSlot = -1;
                _doubleClick = false;
                _clicktimer = 0;
            }
            else if (x != _preSlot)
            {
                _preSlot = x;
                _clicktimer = 0;
            }
            else if (_clicktimer > 0.5f)
            {
                _clicktimer = 0;
            }
        }

        _currentItem = GetCurrentItem();
        hi.changeHoldedItem();

        if (_follow)
        {
            // True means the carried stack was fully placed and _follow ends; false keeps it on
            // the mouse.
            bool follow = false;
            if (_followSpritePosition != _nothing)
            {
                // A different item in the slot is swapped with the carried stack, and the mouse
                // then carries the slot's old contents. _swaped makes a later right-button release
                // drop that stack into the world instead of returning it.
                if (_slots[x] != _nothing && _slots[x] != _followSpritePosition)
                {
                    _swaped = true;
                    _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_slots[x]);
                    _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + _itemNumber[x];
                    _follow = true;

                    string preTemp = _slots[x];
                    int temp = _itemNumber[x];
                    _slots[x] = _followSpritePosition;
                    _itemNumber[x] = _preItemNumber;
                    _followSpritePosition = preTemp;
                    _preItemNumber = temp;
                }
                else
                {
                    if (_slots[x] == _followSpritePosition)
                    {
                        int addLeft = 0, adding = 0;
                        // Same item: a total under 30 merges completely, for example 12 + 10 = 22.
                        if (_itemNumber[x] + _preItemNumber < 30)
                        {
                            follow = true;
                            _itemNumber[x] += _preItemNumber;
                            _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
                            _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        }
                        else
                        {
                            // Otherwise items move one at a time until the slot reaches 30. With
                            // 25 in the slot and 10 carried, i = 1..5 raise it to 30 and later
                            // checks reach 31 and fail, so addLeft = 5, adding = 10 and 5 stay on
                            // the mouse.
                            for (int i = 1; i <= _preItemNumber; i++)
                            {
                                follow = false;
                                adding = i;
                                // _itemNumber[x] already includes the addLeft items moved, so
                                // while every step succeeds this sum is the count after one more
                                // item.
                                if (_itemNumber[x] + i - addLeft < 31)
                                {
                                    _itemNumber[x] += 1;
                                    addLeft++;
                                    UpdateSlots();

                                    if (i >= _preItemNumber)
                                    {
                                        _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
                                        _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                                        follow = true;
                                    }
                                    else
                                    {
                                        _follow = true;
                                        follow = false;
                                        _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + (_preItemNumber - addLeft);
                                    }
                                }
                            }

                            // adding ends at the old carried count, so this leaves carried minus
                            // moved.
                            if (!follow)
                                _preItemNumber = adding - addLeft;
                        }
                    }
                    else
                    {
                        // Empty slot: the whole carried stack is placed.
                        follow = true;
                        _itemNumber[x] += _preItemNumber;
                        _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
                        _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    }

                    // Writes the carried code into the slot; this changes nothing in the same-item
                    // case.
                    _slots[x] = _followSpritePosition;
                }

                UpdateSlots();
            }

            if (follow)
                _follow = false;
            else
                _follow = true;
        }

        // Pickup needs the left button held over 0.5 s, nothing already carried, and items in the
        // slot.
        if (_timer > 0.5 && !_follow && _itemNumber[x] != 0)
        {

            if (Input.GetKey(KeyCode.LeftControl))
            {
                _followSpritePosition = _slots[x];
                _preSpritePosition = x;

                // Ctrl takes half, rounded down: 7 leaves 4 and carries 3. A single item gives 0,
                // so nothing is carried and the slot keeps its count.
                int tempTwo = _itemNumber[x] / 2;
                _preItemNumber = tempTwo;
                _follow = true;
                if (_preItemNumber < 1)
                {
                    _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
                    _follow = false;
                    Debug.Log("000000");
                }
                else
                {
                    _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_slots[x]);
                    _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                }
                _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + _preItemNumber;
                _itemNumber[x] -= tempTwo;
                UpdateSlots();
            }
            else
            {
                // A plain hold takes the whole stack and empties the slot.
                _followSpritePosition = _slots[x];
                _preSpritePosition = x;
                _preItemNumber = _itemNumber[x];
                _follow = true;
                _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_slots[x]);
                _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + _itemNumber[x];

                _slots[x] = _nothing;
                _itemNumber[x] = 0;
                UpdateSlots();
            }
        }
    }

    /// <summary>
    /// Decodes an item code: the first character picks blocks, tools or items, and the rest is
    /// parsed as the index, so "21" gives the sprite of _tools[1]. Other category digits fall back
    /// to _items[0]. A code needs a first character and a numeric remainder, or the indexing and
    /// int.Parse throw.
    /// </summary>
    public Sprite ItemsSprite(string x)
    {
        char type = x[0];
        int num = int.Parse(x.Substring(1));

        switch (type)
        {
            case '1':
                return ir._blocks[num].GetComponent<SpriteRenderer>().sprite;
            case '2':
                return ir._tools[num].GetComponent<SpriteRenderer>().sprite;
            case '3':
                return ir._items[num].GetComponent<SpriteRenderer>().sprite;
            default:
                return ir._items[0].GetComponent<SpriteRenderer>().sprite;
        }
    }

    /// <summary>
    /// _timer grows each frame while the left button is held and resets to 0 on release.
    /// </summary>
    void MousePressed()
    {
        if (Input.GetMouseButtonDown(0))
            _startTimer = true;

        if (Input.GetMouseButtonUp(0))
        {
            _startTimer = false;
            _timer = 0;
        }

        if (_startTimer)
            _timer += Time.deltaTime;
    }

    /// <summary>
    /// Adds one item with code i, first to the earliest of slots 0 to 7 holding i with fewer than
    /// 30, otherwise to the earliest empty slot. Setting Pos to 8 ends a loop after one placement.
    /// If neither kind of slot exists, nothing changes and _full stays true.
    /// </summary>
    public void AddItem(string i)
    {
        _full = true;

        bool temp = false;

        for (int Pos = 0; Pos <= 7; Pos++)
        {
            if (_slots[Pos] == i && _itemNumber[Pos] < 30)
            {
                _itemNumber[Pos] += 1;
                _slots[Pos] = i;
                UpdateSlots();
                Pos = 8;
                _full = false;
                temp = true;
            }
        }

        if (!temp)
        {
            for (int Pos = 0; Pos <= 7; Pos++)
            {
                if (_slots[Pos] == _nothing)
                {
                    _itemNumber[Pos] = 1;
                    _slots[Pos] = i;
                    UpdateSlots();
                    Pos = 8;
                    _full = false;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one item from slot x at the player position and decrements its count. UpdateSlots
    /// empties the slot when the count reaches 0.
    /// </summary>
    void DropItem(int x)
    {
        if (_itemNumber[x] > 0)
        {
            _itemNumber[x] -= 1;
            string temp = _slots[x];
            char Class = temp[0];
            string pos = temp.Substring(1);
            Drop(Class, pos);
            UpdateSlots();
            hi.changeHoldedItem();
        }
    }

    /// <summary>
    /// Spawns one instance per carried item at the player position, then clears the mouse slot, the
    /// carried code and count, and the current item.
    /// </summary>
    void DropMouseItem()
    {
        Debug.Log(_preSpritePosition);
        for (int i = 0; i < _preItemNumber; i++)
        {
            string temp = _followSpritePosition;
            char Class = temp[0];
            string pos = temp.Substring(1);
            Drop(Class, pos);
        }

        _follow = false;
        _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
        _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "0";
        _preItemNumber = 0;
        _followSpritePosition = _nothing;
        _currentItem = _nothing;
        UpdateSlots();
        hi.changeHoldedItem();
    }

    /// <summary>
    /// Instantiates the registry prefab for category Class and index pos at bp._playerPos, parented
    /// to _itemsRoot. An unknown category spawns nothing.
    /// </summary>
    void Drop(char Class, string pos)
    {
        int Pos = int.Parse(pos);
        switch (Class)
        {
            case '1':
                Instantiate(ir._blocks[Pos], bp._playerPos, transform.rotation, _itemsRoot.transform);
                break;
            case '2':
                Instantiate(ir._tools[Pos], bp._playerPos, transform.rotation, _itemsRoot.transform);
                break;
            case '3':
                Instantiate(ir._items[Pos], bp._playerPos, transform.rotation, _itemsRoot.transform);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keeps the mouse slot 50 pixels above the cursor. On right-button release, a swapped-in stack
    /// is dropped into the world. Otherwise the carried stack returns to its source slot, with its
    /// count read back from the mouse slot's label.
    /// </summary>
    void Follow()
    {
        Vector3 _mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y + 50, 0);
        _mouseSlot.transform.position = _mousePos;

        if (Input.GetMouseButtonUp(1))
        {
            if (_swaped)
            {
                DropMouseItem();
                _swaped = false;
            }
            else
            {
                _mouseSlot.GetComponent<Image>().sprite = ItemsSprite(_nothing);
                _mouseSlot.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                _slots[_preSpritePosition] = _followSpritePosition;
                string tempS = _mouseSlot.gameObject.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text;
                _itemNumber[_preSpritePosition] += System.Convert.ToInt32(tempS);
                _follow = false;
                UpdateSlots();
                hi.changeHoldedItem();
            }
        }
    }

    public void SaveInventory()
    {
        SaveSystem.SaveInventory(this, _newGame); 
    }

    /// <summary>
    /// Replaces both lists with the saved ones when a file exists at the per-save path; otherwise
    /// the defaults from Start remain.
    /// </summary>
    public void LoadInventory()
    {
        string path = Application.persistentDataPath + "/Inventory" + _newGame + "/hudData";
        if (File.Exists(path))
        {
            InventoryData data = SaveSystem.LoadInventory(_newGame);

            _slots = data._slots;
            _itemNumber = data._itemNumber;
        }
    }
}

/// <summary>
/// Serializable snapshot of the inventory lists passed to SaveSystem. The constructor takes the
/// Inventory's own List objects, not copies.
/// </summary>
[System.Serializable]
public class InventoryData
{
    public List<string> _slots = new List<string>();
    public List<int> _itemNumber = new List<int>();

    public InventoryData(Inventory i)
    {
        _slots = i._slots;
        _itemNumber = i._itemNumber;
    }
}
