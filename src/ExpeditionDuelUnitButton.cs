/*
 * Component whose only field is a mouseInside flag hidden from the inspector.
 */
using UnityEngine;

namespace Game
{
    public class ExpeditionDuelUnitButton : MonoBehaviour
    {
        [HideInInspector] public bool mouseInside;
    }
}
