/*
 * Counts axe trigger hits on an object. Each hit advances a dent sprite and decrements the
 * inventory's current-slot count. The fourth hit frees the rigidbody and destroys the object four
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Objects : MonoBehaviour
{
    public List<Sprite> _dents = new List<Sprite>();
    public PlayerAnims pa;
    public HoldingItem hi;
    public Inventory i;

    private int _hit;

    private SpriteRenderer _sprite;
    private Rigidbody2D _rb;

    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();
    }
  
    private void Start()
    {
        _sprite.sprite = _dents[0];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Axe")
        {
            // _hit indexes _dents, so the list needs sprites at 0 through 3. Hits 1 to 3 show
            // _dents[1] to _dents[3], and hit 4 takes the removal branch.
            _hit++;
            // Turns off the child that PlayerAnims.HitTree enabled during the axe swing, so
            // another hit needs another swing.
            hi._holdingItems[5].transform.GetChild(0).gameObject.SetActive(false);
            if (_hit > 3)
            {
                // Dropping all constraints lets physics move and rotate the object during its four
                // seconds before removal.
                _rb.constraints = RigidbodyConstraints2D.None;
                i._itemNumber[i._currentPosition] -= 1;
                i.UpdateSlots();
                StartCoroutine(Delete());
            }
            else
            {
                _sprite.sprite = _dents[_hit];
                i._itemNumber[i._currentPosition] -= 1;
                i.UpdateSlots();
                StartCoroutine(UpdateTree());
            }
        }
        
    }

    IEnumerator Delete()
    {
        yield return new WaitForSeconds(4f);
        Destroy(gameObject);
    }

    IEnumerator UpdateTree()
    {
        // Reads _hit after the delay, so if further hits came in meanwhile it shows the latest
        // dent.
        yield return new WaitForSeconds(.2f);
        _sprite.sprite = _dents[_hit];
    }
}
