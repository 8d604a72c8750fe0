/*
 * Abstract base for typed save specs; each one reports its default value as text.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseSaveSpec : BaseSpec
    {
        public abstract string GetDefaultValueString();
    }
}
