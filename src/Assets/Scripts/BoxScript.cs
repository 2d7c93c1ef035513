using UnityEngine;

public class BoxScript : MonoBehaviour {
    // sent by GridManagerScript when the box's line is cleared (effectIndex 0: one line, 1: several)
    void DestroyEffect(int effectIndex)
    {
        Destroy(gameObject);
    }
}
