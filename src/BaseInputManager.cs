/*
 * Keeps a list of active input listeners and, among the visible ones, the highest inputGroup value
 * in topGroup. Adding or removing a listener only raises queueUpdateTopGroup, and the next Update
 * recomputes topGroup, so many changes in one frame cost one recompute. Reading the list first
 * drops entries that are null or whose object is inactive in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public abstract class BaseInputManager : BasePersistentSingleton<InputManager>
	{
		[HideInInspector]
		public int topGroup = 0;
		[HideInInspector]
		public bool queueUpdateTopGroup = false;
		
		protected List<BaseInputListener> inputList = new List<BaseInputListener>();
		protected virtual void Update()
		{
			if (queueUpdateTopGroup)
			{
				queueUpdateTopGroup = false;
				UpdateTopGroup();
			}
		}

		public virtual void AddInputListener(BaseInputListener l)
		{
			if (l != null && l.gameObject != null && l.gameObject.activeInHierarchy && !inputList.Contains(l))
			{
				inputList.Add(l);
				queueUpdateTopGroup = true;
			}
		}

		public virtual void RemoveInputListener(BaseInputListener l)
		{
			if (l != null && inputList.Contains(l))
			{
				inputList.Remove(l);
				queueUpdateTopGroup = true;
			}
		}

		public virtual List<BaseInputListener> GetInputListeners()
		{
			CleanInputListeners();
			// This is the manager's own list, so changes made by the caller change it too.
			return inputList;
		}

		public virtual List<BaseInputListener> GetInputListenersCopy()
		{
			CleanInputListeners();
			List<BaseInputListener> listenerCopy = new List<BaseInputListener>();
			foreach (BaseInputListener l in inputList)
			{
				listenerCopy.Add(l);
			}
			return listenerCopy;
		}

		protected virtual void UpdateTopGroup()
		{
			CleanInputListeners();
			// Starting at int.MinValue lets any visible listener win; with no visible listeners
			// topGroup stays int.MinValue.
			topGroup = int.MinValue;
			for (int i = 0; i < inputList.Count; i++)
			{
				var item = inputList[i];
				if (item.IsListenerVisible() && item.inputGroup > topGroup)
				{
					topGroup = item.inputGroup;
				}
			}
		}

		protected virtual void CleanInputListeners()
		{
			// Walks backward so RemoveAt does not shift entries that are still to be checked.
			for (int i = inputList.Count - 1; i >= 0; i--)
			{
				BaseInputListener l = inputList[i];
				if (l == null || l.gameObject == null || !l.gameObject.activeInHierarchy)
				{
					inputList.RemoveAt(i);
				}
			}
		}
	}
}
