using UnityEngine;

/// <summary>The healer's and buffer's shot: it carries the unit it flies to.</summary>
public class BulletSupport : MonoBehaviour
{
    public GameObject _target;
}
