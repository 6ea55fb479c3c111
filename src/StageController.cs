using UnityEngine;

/// <summary>The stage panel of the map chosen on the battle panel.</summary>
public class StageController : MonoBehaviour
{
    public int indexMap;
}
