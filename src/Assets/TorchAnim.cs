/*
 * Animates a torch by showing one of its frame objects at a time, picking frames at random without
 * repeats until all have been used. It also makes the child light flicker by shrinking and growing
 * its radius on alternate steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class TorchAnim : MonoBehaviour
{
    public SunLight sl;

    public List<GameObject> _anims = new List<GameObject>();
    public Light2D _torchLight;
    private List<int> _nums = new List<int>();
    private float _time;
    private bool _low;

    private void Awake()
    {
        // The first child must carry the Light2D.
        _torchLight = transform.GetChild(0).GetComponent<Light2D>();
    }

    void Update()
    {
        _time += Time.deltaTime;
        // Each 0.2 s step shows one random unused frame; _anims must not be empty, or _nums[index]
        // throws.
        if(_time > 0.2f)
        {
            _time = 0;
            clearAll();
            int index = Random.Range(0, _nums.Count);
            _anims[_nums[index]].SetActive(true);
            _nums.Remove(_nums[index]);
            if(_low)
            {
                _low = false;
                // Dividing and then multiplying by 1.1 leaves the radius unchanged over two steps,
                // so it swings between two values.
                _torchLight.pointLightOuterRadius *= 1.1f;
            }
            else if(!_low)
            {
                _low = true;
                _torchLight.pointLightOuterRadius /= 1.1f;
            }
        }
    }

    public void clearAll()
    {
        for(int a = 0; a < _anims.Count; a++)
        {
            _anims[a].SetActive(false);
        }
        // The index pool is refilled with 0 to _anims.Count - 1 only once every index has been
        // used.
        if (_nums.Count < 1)
        {
            _nums = new List<int>();
            for(int a = 0; a < _anims.Count; a++)
            {
                _nums.Add(a);
            }
        }
    }
}
