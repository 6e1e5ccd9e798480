/*
 * Drives Animator bools by index into _anims, with coroutines clearing each one after a fixed
 * delay. Whenever _start is set and no jump is active, Update begins a five-second wait that ends
 * in Idle, which may play a random idle animation. Action methods raise the _tree, _block, _sword
 * and _jump flags. They also enable the first child of held items 5 and 6 partway through a swing.
 */
using System.Collections;
using UnityEngine;

public class PlayerAnims : MonoBehaviour
{
    /// <summary>
    /// Every method addresses these by index, 0 ShootStone to 8 Sword, so their order must stay
    /// fixed.
    /// </summary>
    private string[] _anims = new string[] { "ShootStone","RoleEyes","Blink","Run","Walk","Jump","Axe","PickAxe","Sword" };
        
    public HoldingItem hi;
    public Animator _anim;

    public bool _mainMenu;
    [HideInInspector] public bool _jump;
    [HideInInspector] public bool _jump1;
    [HideInInspector] public bool _tree;
    [HideInInspector] public bool _block;
    [HideInInspector] public bool _sword;
    private float _randAnim;
    private bool _start;
    private Vector3 _playersStartPosition;

    public void Start()
    {
        if (_mainMenu)
        {
            // Only in the main menu is the start position recorded; elsewhere
            // TransformToNormalPosition moves to Vector3.zero.
            _playersStartPosition = transform.position;

        }

        _start = true;
    }

    public void TransformToNormalPosition()
    {
        transform.position = _playersStartPosition;
    }

    private void Update()
    {
        // StartAnim clears _start before its first yield, so only one wait runs until Idle sets
        // the flag again.
        if (_start && !_jump)
        {
            StartCoroutine(StartAnim());
        }
    }
    //MAINMENU
    private void AnimSetBoolFalse(int c)
    {
        // Clears all nine bools and then sets one, so the chosen animation plays alone.
        for (int i = 0; i < _anims.Length; i++)
        {
            _anim.SetBool(_anims[i], false);
        }
        _anim.SetBool(_anims[c], true);
    }

    public void Idle()
    {
        _start = true;
        // The integer overload returns 0 to 9. A 9 shoots stones, 0 or 1 rolls eyes, 5 or 6
        // blinks, and other values play nothing, so the chances are 10, 20 and 20 percent.
        _randAnim = Random.Range(0, 10);
        if (!_jump)
        {
            if (_randAnim > 8)
            {
                ShootStones();
            }
            else if (_randAnim < 2)
            {
                RoleEyes();
            }
            else if (_randAnim == 5 || _randAnim == 6)
            {
                Blink();
            }
        }
    }

    public void ShootStones()
    {
        _anim.SetBool(_anims[0], true);
        StartCoroutine(StopStoneShooting());
    }

    public void RoleEyes()
    {
        _anim.SetBool(_anims[1], true);
        StartCoroutine(StopEyeRoll());
    }   

    public void Blink()
    {       
        _anim.SetBool(_anims[2], true);       
        StartCoroutine(StopBlink());
    }
    //OTHER    
    public void Walk()
    {
        // Also clears ShootStone, so movement cuts off that idle animation.
        _anim.SetBool(_anims[0], false);
        _anim.SetBool(_anims[3], false);
        _anim.SetBool(_anims[4], true);
    }
    public void Run()
    {
        _anim.SetBool(_anims[0], false);
        _anim.SetBool(_anims[4], false);
        _anim.SetBool(_anims[3], true);
    }
    public void Jump()
    {
        // _jump blocks the idle timer, and StartJump sets _jump1 0.4 s later; StopJump resets both
        // flags.
        _jump = true;
        AnimSetBoolFalse(5);
        StartCoroutine(StartJump());
    }
    public void AxeAnim()
    {
        // Stop coroutines are never cancelled, so repeating an action within its window lets the
        // earlier coroutine end the new one early.
        _tree = true;
        AnimSetBoolFalse(6);        
        StartCoroutine(HitTree());
        StartCoroutine(StopAxeAnim());
    }
    public void PickAxeAnim()
    {
        _block = true;
        AnimSetBoolFalse(7);
        StartCoroutine(StopPickAxeAnim());
    }
    public void SwordAnim()
    {
        _sword = true;
        AnimSetBoolFalse(8);
        StartCoroutine(HitEnemy());
        StartCoroutine(StopSwordAnim());
    }
    public void StopWalk()
    {
        _anim.SetBool(_anims[4], false);
        _anim.SetBool(_anims[3], false);
    }
    public void StopJump()
    {
        _anim.SetBool(_anims[5], false);
        _jump = false;
        _jump1 = false;
    }
    //MAINMENU
    IEnumerator StopStoneShooting()
    {
        yield return new WaitForSeconds(2.1f);
        _anim.SetBool(_anims[0], false);
    }
    
    IEnumerator StopEyeRoll()
    {
        yield return new WaitForSeconds(3f);
        _anim.SetBool(_anims[1], false);
    }
    IEnumerator StopBlink()
    {
        yield return new WaitForSeconds(1.4f);
       _anim.SetBool(_anims[2], false);
    }
    //OTHER
    IEnumerator HitTree()
    {
        yield return new WaitForSeconds(0.3f);
        // The child stays enabled from 0.3 s until StopAxeAnim at 1 s, unless an axe hit in
        // Objects turns it off first.
        hi._holdingItems[5].transform.GetChild(0).gameObject.SetActive(true);       
    }

    IEnumerator HitEnemy()
    {
        yield return new WaitForSeconds(0.3f);
        hi._holdingItems[6].transform.GetChild(0).gameObject.SetActive(true);
    }

    IEnumerator StopAxeAnim()
    {
        yield return new WaitForSeconds(1f);
        _anim.SetBool(_anims[6], false);
        hi._holdingItems[5].transform.GetChild(0).gameObject.SetActive(false);
        _tree = false;
    }
    IEnumerator StopPickAxeAnim()
    {
        yield return new WaitForSeconds(0.8f);
        _anim.SetBool(_anims[7], false);
        _block = false;
    }
    IEnumerator StopSwordAnim()
    {
        yield return new WaitForSeconds(0.5f);
        _anim.SetBool(_anims[8], false);
        hi._holdingItems[6].transform.GetChild(0).gameObject.SetActive(false);
        _sword = false;
    }
    IEnumerator StartAnim()
    {
        _start = false;
        yield return new WaitForSeconds(5f);
        Idle();
    }
    IEnumerator StartJump()
    {
        yield return new WaitForSeconds(0.4f);
        _jump1 = true;
    }


}
