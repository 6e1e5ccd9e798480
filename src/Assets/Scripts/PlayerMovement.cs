/*
 * Moves a Rigidbody2D player sideways in FixedUpdate from the joystick or the A/D keys. Left Shift
 * or _sprint raises the speed by half, and the sprite flips by scale to face the direction of
 * travel. In Update, a ground circle check refills _jumpCount, and while it is positive each frame
 * sets upward velocity and spends one. A held on-screen button, Space or _jump == 1 starts the
 * jump animation and velocity. Position and jump state load from the current save slot when its
 * file exists; with _playMenu set, movement and loading are skipped.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [HideInInspector]
    public bool _isJumping;
    [HideInInspector]
    public bool _facingRight;

    [HideInInspector] 
    public bool _isGrounded;
    [HideInInspector]
    public bool _sprint;
    [HideInInspector]
    public int _jumpCount;
    /// <summary>
    /// The value _jumpCount is refilled to on every frame the player is grounded.
    /// </summary>
    [HideInInspector]
    public int _jumpCountValue;
    public ButtonHandler bh;
    public PlayerAnims pa;
    public HoldingItem hi;
    public ButtonDown bd;
    public Joystick _joystick;
    public Transform _groundCheck;
    public GameObject _player;
    public LayerMask _whatIsGround;
    public GameObject[] _moveButtons;

    public float _speed;
    public float _jumpForce;
    public float _checkRadius;
    /// <summary>
    /// Reset to 0 on every FixedUpdate; a value of 1 makes Update apply jump velocity.
    /// </summary>
    public float _jump;

    public bool _playMenu;
    public bool _pc;

    private Rigidbody2D _rb;
    private float _moveInput;

    private int _newGame;

    private bool _pressed;

    void Start()
    {
        if (!_playMenu)
        {
            if (_pc)
            {
                for (int i = 0; i < _moveButtons.Length; i++)
                {
                    _moveButtons[i].SetActive(false);
                }
            }
            _facingRight = true;
            _newGame = Load._newGame;
            _jumpCount = _jumpCountValue;
            _rb = GetComponent<Rigidbody2D>();
            _jump = 0;

            // LoadPlayer runs only when the slot's save file exists, so a new slot keeps the scene
            // position.
            if (System.IO.File.Exists(Application.persistentDataPath + "/Player" + _newGame + "/data"))
            {
                LoadPlayer();
            }
        }
    }

    private void FixedUpdate()
    {
        if (!_playMenu)
        {
            _jump = 0;

            // Written here in FixedUpdate and read in Update, so Update sees the result of the
            // last physics step.
            _isGrounded = Physics2D.OverlapCircle(_groundCheck.position, _checkRadius, _whatIsGround);

            // The joystick has a 0.2 dead zone. Right is tested first, so D wins when both A and D
            // are held.
            if (_joystick.Horizontal >= 0.2f || Input.GetKey(KeyCode.D))
            {

                if (Input.GetKey(KeyCode.LeftShift) || _sprint == true)
                {
                    // The multiplier is applied to _speed at the velocity line below: with _speed
                    // 4, sprinting gives 6 units per second.
                    _moveInput = 1.5f;
                    if (!pa._jump)
                    {
                        pa.Run();
                        // setAxe(false) hides the first child of _holdingItems[5] while walking or
                        // running.
                        setAxe(false);
                    }
                }
                else
                {
                    _moveInput = 1f;
                    if (!pa._jump)
                    {
                        pa.Walk();
                        setAxe(false);
                    }
                }
            }

            else if (_joystick.Horizontal <= -0.2f || Input.GetKey(KeyCode.A))
            {
                if (Input.GetKey(KeyCode.LeftShift) || _sprint == true)
                {
                    _moveInput = -1.5f;
                    if (!pa._jump)
                    {
                        pa.Run();
                        setAxe(false);
                    }
                }
                else
                {
                    _moveInput = -1f;
                    if (!pa._jump)
                    {
                        pa.Walk();
                        setAxe(false);
                    }
                }
            }
            else
            {
                _moveInput = 0f;
                pa.StopWalk();
            }
            // Only x is set; y keeps the velocity from gravity and jumps.
            _rb.velocity = new Vector2(_moveInput * _speed, _rb.velocity.y);

            // Flips only when the input sign opposes the facing, so zero input keeps the current
            // facing.
            if(_facingRight == false && _moveInput > 0)
            {
                Flip();
            }
            else if(_facingRight == true && _moveInput < 0)
            {
                Flip();
            }
        }
    }

    void Update()
    {
        // The on-screen button calls Jump on every frame it is held.
        _pressed = bd.buttonPressed;
        if (_pressed)
        {
           Jump();
        }
        
        if (!_playMenu)
        {
            if (_isGrounded == true)
            {
                _jumpCount = _jumpCountValue;
                _isJumping = false;
                if (pa._jump1)
                {
                    pa.StopJump();
                }
            }

            if (_jumpCount > 0)
            {
                _rb.velocity = Vector2.up * _jumpForce;
                _jumpCount--;
            }
            else if (_jump == 1 || Input.GetKey(KeyCode.Space) && _jumpCount == 0 && _isGrounded == true)
            {
                // Reached with _jump == 1 alone, because && binds tighter than ||; Space also
                // needs _jumpCount 0 and ground contact.
                pa.Jump();
                _rb.velocity = Vector2.up * _jumpForce;
            }
        }
    }

    public void Jump()
    {
        if (_jumpCount == 0 && _isGrounded == true)
        {
            pa.Jump();
            _rb.velocity = Vector2.up * _jumpForce;
        }
    }
    private void Flip()
    {
        _facingRight = !_facingRight;
        Vector3 flip = transform.localScale;
        flip.x *= -1f;
        transform.localScale = flip;
    }

    public void SavePlayer()
    {
        SaveSystem.SavePlayer(this, _newGame);
    }

    public void LoadPlayer()
    {
        PlayerData data = SaveSystem.LoadPlayer(_newGame);

        _jump = data._jump;
        _jumpCount = data._jumpCount;
        _isJumping = data._isJumping;
        _isGrounded = data._isGrounded;

        Vector3 pos;
        pos.x = data._position[0];
        // The player is placed one unit above the saved height.
        pos.y = data._position[1] + 1;
        pos.z = data._position[2];  
        transform.position = pos;
    }

    private void setAxe(bool active)
    {
        hi._holdingItems[5].transform.GetChild(0).gameObject.SetActive(active);
    }
    
    

}
