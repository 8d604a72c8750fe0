using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// A structure's rune slots, in slot order; a free slot holds the empty rune.
    /// </summary>
    [Serializable]
    public class RunePack
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public List<RuneSpec> runes = new List<RuneSpec>();

        public void Init(int size)
        {
            runes.Clear();
            for (int i = 0; i < size; i++)
            {
                runes.Add(Hub.runeSpecs.empty);
            }
        }

        /// <summary>
        /// The equipped rune of that colour, or null when none is; never the empty rune.
        /// </summary>
        public RuneSpec GetRune(RuneType type)
        {
            foreach (RuneSpec rune in runes)
            {
                if (rune != Hub.runeSpecs.empty && rune.type == type)
                {
                    return rune;
                }
            }
            return null;
        }

        public void ChangeRune(int slot, RuneSpec rune)
        {
            runes[slot] = rune;
        }

        /// <summary>
        /// A colour may be equipped only once, so no other slot may hold a rune of that colour.
        /// </summary>
        public bool CanEquipOnSlot(int slot, RuneType type)
        {
            for (int i = 0; i < runes.Count; i++)
            {
                if (i != slot && runes[i].type == type)
                {
                    return false;
                }
            }
            return true;
        }

        public void ClearRunes()
        {
            for (int i = 0; i < runes.Count; i++)
            {
                runes[i] = Hub.runeSpecs.empty;
            }
        }
    }
}
