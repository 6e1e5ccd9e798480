/*
 * Makes a world item collectable. Once the item is over half a second old, touching the
 * Player-tagged object matches its sprite against ItemRegistry and passes the resulting item code
 * to Inventory.AddItem. The item is destroyed after pickup unless the inventory reports full, and
 * also when it falls below y = -200.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour
{
    public Inventory inventory;
    public ItemRegistry ir;
    private float _droppedTimer;
    private bool _dropped;

    private GameObject _player;

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        // The item cannot be picked up for its first 0.5 s, which Update counts.
        _dropped = true;
    }

    void Update()
    {
        if (_dropped)
        {
            _droppedTimer += Time.deltaTime;
            if (_droppedTimer > 0.5f)
                _dropped = false;
        }

        //when item dropped in void kill it
        if (transform.position.y < -200f)
        {
            Destroy(gameObject);
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        //when player colides with item add it to inventory
        if (collision.gameObject.tag == "Player" && _dropped != true)
        {
            // Every registry entry with a matching sprite triggers its own AddItem call.
            for (int i = 0; i < ir._blocks.Length; i++)
            {
                if (GetComponent<SpriteRenderer>().sprite == ir._blocks[i].GetComponent<SpriteRenderer>().sprite)
                {
                    inventory.AddItem("1" + i);
                }
            }
            for (int i = 0; i < ir._tools.Length; i++)
            {
                if (GetComponent<SpriteRenderer>().sprite == ir._tools[i].GetComponent<SpriteRenderer>().sprite)
                {
                    inventory.AddItem("2" + i);
                }
            }
            for (int i = 0; i < ir._items.Length; i++)
            {
                if (GetComponent<SpriteRenderer>().sprite == ir._items[i].GetComponent<SpriteRenderer>().sprite)
                {
                    inventory.AddItem("3" + i);
                }
            }

            if (inventory._full != true)
                Destroy(gameObject);
        }
    }
}
