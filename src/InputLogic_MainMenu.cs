/*
 * Main menu input logic that uses InputLogic's behavior unchanged.
 */
using UnityEngine;

namespace Game
{
    public class InputLogic_MainMenu : InputLogic
    {
    }
}
