/*
 * While enabled, checks every half second whether the particle system or any of its children is
 * still alive, and once none is, deactivates or destroys this object depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    /// <summary>
    /// Deactivation stops the coroutine, so enabling the object again starts a fresh check.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true)) {
                if(OnlyDeactivate) {
                    this.gameObject.SetActive(false);
                } else
                {
                    GameObject.Destroy(this.gameObject);
                }
                break;
            }
        }
    }
}
