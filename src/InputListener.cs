/*
 * Game-side input listener that inherits all its behavior from BaseInputListenerAdvanced.
 */
using UnityEngine;

namespace Game
{
    public class InputListener : BaseInputListenerAdvanced
    {
    }
}
