/*
 * Holds one button's down, up and hold flags together.
 */
namespace Game
{
    public class BaseInputButtonState
    {
        public bool down;
        public bool up;
        public bool hold;
    }
}
