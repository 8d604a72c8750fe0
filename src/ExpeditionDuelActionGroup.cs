/*
 * Empty component type, serialized as each side's duel action group.
 */
using UnityEngine;

namespace Game
{
    public class ExpeditionDuelActionGroup : MonoBehaviour
    {
    }
}
