using System.Collections.Generic;
namespace Game
{
	[System.Serializable]
	public class RunePack
	{
		public List<RuneSpec> runes = new List<RuneSpec>();
		public void Init(int size) { throw new System.NotImplementedException(); }
		public RuneSpec GetRune(RuneType type) { throw new System.NotImplementedException(); }
		public void ChangeRune(int slot, RuneSpec rune) { throw new System.NotImplementedException(); }
		public bool CanEquipOnSlot(int slot, RuneType type) { throw new System.NotImplementedException(); }
		public void ClearRunes() { throw new System.NotImplementedException(); }
	}
}
