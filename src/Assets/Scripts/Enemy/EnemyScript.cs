/*
 * Drives a ground enemy with a Rigidbody2D. FixedUpdate runs physics checks that set grounded,
 * wall and player-proximity flags, and Update reads them to jump, chase the player or wander.
 * Horizontal motion goes through _moveInput: walk sets it and FixedUpdate multiplies it by _speed,
 * which is rerolled every four seconds. The fourth sword hit destroys the enemy, and each hit
 * flashes its sprite red.
 */
using System.Collections;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public HoldingItem hi;
    public Transform _groundCheck;
    public Transform _wallCheck;
    public LayerMask _whatIsGround;
    public LayerMask _whatIsPlayer;
    public float _checkRadiusGround;
    public float _checkRadiusWall;
    public float _checkRadiusPlayer;
    public float _jumpForce;

    private Vector3 _pos;
    private Vector3 _prePos;
    private GameObject _player;
    private Rigidbody2D _rb;
    private bool _isGrounded;
    private bool _isAtWall;
    private bool _nearPlayer;
    private bool _canIdle;
    private float _moveInput;
    private float _speed;
    private int _hit;

    void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        _canIdle = true;
        _speed = Random.Range(3f, 5f);
        StartCoroutine(speed());
    }

    private void FixedUpdate()
    {
        _isGrounded = Physics2D.OverlapCircle(_groundCheck.position, _checkRadiusGround, _whatIsGround);
        _isAtWall = Physics2D.OverlapCircle(_wallCheck.position, _checkRadiusWall, _whatIsGround);
        _nearPlayer = Physics2D.OverlapCircle(_groundCheck.position, _checkRadiusPlayer, _whatIsPlayer);

        // Only the x velocity is overwritten, so gravity and jumps keep their y velocity.
        _rb.velocity = new Vector2(_moveInput * _speed, _rb.velocity.y);
    }

    void Update()
    {
        if (_isAtWall == true)
        {
            Jump();
        }

        if(_nearPlayer == true)
        {
            _pos = this.gameObject.transform.position;
            // _prePos holds _pos from the previous frame, so a position that has not changed
            // during a chase gets a 0.001-unit upward nudge.
            if (_prePos == _pos)
            {
                Vector3 posy = this.gameObject.transform.position;
                posy.y += 0.001f;
                this.gameObject.transform.position = posy;
            }
            

            if (_player.transform.position.x > this.gameObject.transform.position.x)
            {
                walk(1);
            }
            else if (_player.transform.position.x < this.gameObject.transform.position.x)
            {
                walk(-1);
            }
            else
            {
                walk(0);
            }
        }
        else if(_canIdle == true)
        {
            // Idle clears _canIdle before its first wait, so only one wander chain starts from
            // here.
            StartCoroutine(Idle());
        }

        // This runs every frame, but _pos only changes while the player is near.
        _prePos = _pos;
    }

    private void walk(float moveInput)
    {
        _moveInput = moveInput;
    }

    private void Jump()
    {
        if (_isGrounded == true)
        {
            _rb.velocity = Vector2.up * _jumpForce;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Sword")
        {
            StartCoroutine(ChangeColor());

            // Hides the first child of entry 6 in the held-item list on every sword hit.
            hi._holdingItems[6].transform.GetChild(0).gameObject.SetActive(false);

            _hit += 1;

            // _hit starts at zero, so the fourth hit destroys the enemy.
            if (_hit > 3)
            {
                this.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                _hit = 0;
                Destroy(this.gameObject);
            }
        }
    }

    private IEnumerator ChangeColor()
    {
        Color color = GetComponent<SpriteRenderer>().color;
        color.r = 1;
        GetComponent<SpriteRenderer>().color = color;

        yield return new WaitForSeconds(0.3f);

        color.r = 0;
        GetComponent<SpriteRenderer>().color = color;
    }

    private IEnumerator speed()
    {
        yield return new WaitForSeconds(4); //change speed
        // The float Random.Range gives a speed from 3 to 5, and the coroutine restarts itself to
        // repeat this indefinitely.
        _speed = Random.Range(3f, 5f);
        StartCoroutine(speed());
    }

    private IEnumerator Idle()
    {
        _canIdle = false;

        yield return new WaitForSeconds(2);

        // The integer Random.Range excludes 5, so 0 walks left, 1 walks right and 2 to 4 stop,
        // giving a three-in-five chance to stand still.
        int type = Random.Range(0,5);
        if(type == 1)
        {
            walk(1);
        }
        else if (type == 0)
        {
            walk(-1);
        }
        else
        {
            walk(0);
        }

        _canIdle = true;

        // The coroutine restarts itself only while the player is away; otherwise Update restarts
        // wandering later.
        if (_nearPlayer == false)
        {
            StartCoroutine(Idle());
        }
    }
}
