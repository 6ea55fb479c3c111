using UnityEngine;

public class DeleteIcon : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Removes the icon 0.55 seconds after it spawns.
        Destroy(this.gameObject, 0.55f);
    }

}
