/*
 * Shared input logic base for the level and main menu variants, adding nothing to BaseInputLogic.
 */
using UnityEngine;

namespace Game
{
    public class InputLogic : BaseInputLogic
    {
    }
}
