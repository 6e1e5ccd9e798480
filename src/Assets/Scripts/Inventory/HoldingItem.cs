/*
 * Shows the held object that matches the inventory's current item code. The code's first character
 * picks blocks, tools or items in the registry, and the rest is an index. changeHoldedItem hides
 * every entry in _holdingItems, then turns on each entry whose sprite equals that registry
 * prefab's sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoldingItem : MonoBehaviour
{
    public Inventory i;
    public ItemRegistry ir;

    public List<GameObject> _holdingItems = new List<GameObject>();

    void clearItems()
    {
        for (int i = 0; i < _holdingItems.Count; i++)
        {
            _holdingItems[i].SetActive(false);
        }
    }

    public void changeHoldedItem()
    {
        clearItems();

        // For example, "214" selects ir._tools[14]; any other first character leaves everything
        // hidden.
        char ID = i._currentItem[0];
        int place = System.Convert.ToInt32(i._currentItem.Substring(1));

        for(int i = 0; i < _holdingItems.Count; i++)
        {
            if(ID == '1')
            {
                if (ir._blocks[place].GetComponent<SpriteRenderer>().sprite == _holdingItems[i].GetComponent<SpriteRenderer>().sprite)
                {
                    _holdingItems[i].SetActive(true);
                }
            }
            else if(ID == '2')
            {
                if (ir._tools[place].GetComponent<SpriteRenderer>().sprite == _holdingItems[i].GetComponent<SpriteRenderer>().sprite)
                {
                    _holdingItems[i].SetActive(true);
                }
            }
            else if (ID == '3')
            {
                if (ir._items[place].GetComponent<SpriteRenderer>().sprite == _holdingItems[i].GetComponent<SpriteRenderer>().sprite)
                {
                    _holdingItems[i].SetActive(true);
                }
            }
        }
    }
}
