/*
 * Holds one snapshot of a pointer: position, primary and secondary press phases, the listener
 * under it, and the UI objects it is over. The two query methods test that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class BasePointerState
	{

		public Vector2 position;
		public bool active;
		public bool down;
		public bool holding;
		public bool up;
		public bool secondaryDown;
		public bool secondaryHolding;
		public bool secondaryUp;
		public BaseInputListenerAdvanced hoveringListener;
		public List<GameObject> hoveringOverUI = new List<GameObject>();
		public virtual bool IsHoveringOverAnyUI()
		{
			return this.hoveringOverUI.Count > 0;
		}

		public virtual bool IsHoveringOverUI(GameObject go)
		{
			return this.hoveringOverUI.Contains(go);
		}
	}
}
