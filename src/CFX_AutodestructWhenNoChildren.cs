/*
 * Checked every frame, this object destroys itself once it has no children left.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {
    void Update () {
        if(transform.childCount == 0) {
            Destroy(this.gameObject);
        }
    }
}
