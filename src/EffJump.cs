/*
 * Bobs the object up by PosY and back forever, each leg lasting timeCD seconds.
 */
using UnityEngine;
using DG.Tweening;

public class EffJump : MonoBehaviour
{
    public float PosY;
    public float timeCD;
    void Start()
    {
        this.transform.DOMoveY(this.transform.position.y + PosY, timeCD).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    void Update()
    {

    }
}
