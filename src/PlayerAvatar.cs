/*
 * Fires dash animation triggers on the object's Animator, caching it in Awake so dash calls made
 * earlier would find it null. Left and right dashes share one trigger and face the dash direction
 * by negating the local x scale.
 */
using UnityEngine;

public class PlayerAvatar : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void Dash()
    {
        _animator.SetTrigger("Dash");
    }

    public void DashUp()
    {
        _animator.SetTrigger("DashUp");
    }

    public void DashDown()
    {
        _animator.SetTrigger("DashDown");
    }

    public void DashRight()
    {
        var scale = transform.localScale;
        Dash();
        // Only a negative x flips here, so a zero x scale is left unchanged.
        if (System.Math.Sign(scale.x) == -1)
        { 
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }
    }

    public void DashLeft()
    {
        var scale = transform.localScale;
        Dash();
        if (System.Math.Sign(scale.x) == 1)
        {
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }
    }
}
