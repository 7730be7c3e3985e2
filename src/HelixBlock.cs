/*
 * One ring of the tower, holding the parts BlockGenerator created for it. ThrowBlock breaks the
 * ring off: it moves under HelixGame's rotateObject, throws each part, schedules its own
 * destruction and reports to HelixGame. ChangeColor and SecondChanceWasActivated pass straight
 * through to every part.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelixBlock : MonoBehaviour
{
    [HideInInspector]
    public bool isThrow;
    public float timeDestroy;

    public ParticleSystem throwEffect;
    public bool isLast;

    public List<HelixPart> partsInBlock = new List<HelixPart>();

    public void ChangeColor(Color _clr)
    {
        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].ChangeColor(_clr);
        }

        var main = throwEffect.main;
        main.startColor = _clr;
    }

    public void ThrowBlock(bool _isImmortalDestroy)
    {
        // Repeated calls do nothing, so an immortal smash followed by the pass check in
        // HelixGame.UpdateBlocks counts the ring only once.
        if (isThrow)
            return;

        isThrow = true;
        transform.SetParent(HelixGame.Instance.rotateObject);

        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].ThrowPart(_isImmortalDestroy);
        }


        Destroy(gameObject, timeDestroy);

        if(_isImmortalDestroy)
        {
            throwEffect.gameObject.SetActive(true);
        }

        HelixGame.Instance.BlockWasThrow(_isImmortalDestroy);
    }

    public void SecondChanceWasActivated()
    {
        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].SecondChanceWasActivated();
        }
    }
}
