/*
 * Helpers for GameObjects, lists and direction vectors. The transition helpers look for a
 * BaseTransitionUI, then a BaseTransition2D, then a BaseTransition component, and act on the first
 * one found. They return the transition's wait plus duration in seconds so callers know how long
 * it lasts. With no such component, they activate, deactivate or destroy the object at once and
 * return 0.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game
{
    public static class BaseExtensionsUtilities
    {

        public static void RemoveChilds(this GameObject g, bool immediate = false)
        {
            int childCount = g.transform.childCount;
            // Walks backwards so DestroyImmediate, which removes a child from the hierarchy at
            // once, does not shift the indices still to be visited. Destroy is deferred to the end
            // of the frame, so the children stay in place during this loop.
            for (int i = childCount - 1; i >= 0; i--)
            {
                if (immediate)
                {
                    Object.DestroyImmediate(g.transform.GetChild(i).gameObject);
                }
                else
                {
                    Object.Destroy(g.transform.GetChild(i).gameObject);
                }
            }
        }
        public static void ActivateChilds(this GameObject g, bool active)
        {
            int childCount = g.transform.childCount;
            // Affects only direct children; their own active flags change, not those of deeper
            // descendants.
            for (int i = 0; i < childCount; i++)
            {
                g.transform.GetChild(i).gameObject.SetActive(active);
            }
        }

        public static float TransitionIn(this GameObject g, bool skipWait = false, bool forceTransition = true)
        {
            // Example: a BaseTransitionUI with wait 0.2 and time 0.5 returns 0.7.
            if (g.TryGetComponent(out BaseTransitionUI ui))
            {
                ui.StartTransitionIn(skipWait, forceTransition);
                return ui.transitionInWait + ui.transitionInTime;
            }
            else if (g.TryGetComponent(out BaseTransition2D trans2d))
            {
                trans2d.StartTransitionIn(skipWait, forceTransition);
                return trans2d.transitionInWait + trans2d.transitionInTime;
            }
            else if (g.TryGetComponent(out BaseTransition trans))
            {
                trans.StartTransitionIn(skipWait, forceTransition);
                return trans.transitionInWait + trans.transitionInTime;
            }

            // With no transition component, the object is shown immediately and no time is
            // reported.
            g.SetActive(true);
            return 0;
        }

        public static bool IsOnTransitionIn(this GameObject g)
        {
            if (g.TryGetComponent(out BaseTransitionUI ui))
            {
                return ui.onTransitionIn;
            }
            else if (g.TryGetComponent(out BaseTransition2D trans2d))
            {
                return trans2d.onTransitionIn;
            }
            else if (g.TryGetComponent(out BaseTransition trans))
            {
                return trans.onTransitionIn;
            }

            // An object without a transition component never counts as transitioning.
            return false;
        }

        public static float TransitionOut(this GameObject g, bool skipWait = false)
        {
            if (g.TryGetComponent(out BaseTransitionUI ui))
            {
                ui.StartTransitionOut(skipWait);
                return ui.transitionOutWait + ui.transitionOutTime;
            }
            else if (g.TryGetComponent(out BaseTransition2D trans2d))
            {
                trans2d.StartTransitionOut(skipWait);
                return trans2d.transitionOutWait + trans2d.transitionOutTime;
            }
            else if (g.TryGetComponent(out BaseTransition trans))
            {
                trans.StartTransitionOut(skipWait);
                return trans.transitionOutWait + trans.transitionOutTime;
            }

            // Mirror of TransitionIn: without a component the object is hidden at once, and there
            // is no forceTransition option.
            g.SetActive(false);
            return 0;
        }

        public static bool IsOnTransitionOut(this GameObject g)
        {
            if (g.TryGetComponent(out BaseTransitionUI ui))
            {
                return ui.onTransitionOut;
            }
            else if (g.TryGetComponent(out BaseTransition2D trans2d))
            {
                return trans2d.onTransitionOut;
            }
            else if (g.TryGetComponent(out BaseTransition trans))
            {
                return trans.onTransitionOut;
            }

            return false;
        }

        public static float RemoveWithTransition(this GameObject g, bool destroyOnEnd, bool destroyIfNoTransition)
        {
            if (g.TryGetComponent(out BaseTransitionUI ui))
            {
                // The destroy flag is set before the transition starts, so the component knows
                // whether to destroy the object when the transition out finishes.
                ui.transitionOutDestroy = destroyOnEnd;
                ui.StartTransitionOut();

                return ui.transitionOutWait + ui.transitionOutTime;
            }
            else if (g.TryGetComponent(out BaseTransition2D trans2d))
            {
                trans2d.transitionOutDestroy = destroyOnEnd;
                trans2d.StartTransitionOut();

                return trans2d.transitionOutWait + trans2d.transitionOutTime;
            }
            else if (g.TryGetComponent(out BaseTransition trans))
            {
                trans.transitionOutDestroy = destroyOnEnd;
                trans.StartTransitionOut();

                return trans.transitionOutWait + trans.transitionOutTime;
            }

            // With no transition and destroyIfNoTransition false, the object is left as it is and
            // 0 is returned.
            if (destroyIfNoTransition)
                Object.Destroy(g);

            return 0;
        }

        public static T GetRandomElement<T>(this List<T> l)
        {
            if (l == null || l.Count <= 0) return default(T);

            // The integer Random.Range excludes its upper bound, so the index falls between 0 and
            // Count minus 1.
            return l[Random.Range(0, l.Count)];
        }

        public static void Shuffle<T>(this List<T> l)
        {
            if (l != null && l.Count > 0)
            {
                T temp;
                // Each position is swapped with a random position anywhere in the list, which is
                // possibly itself. The list is changed in place.
                for (int i = 0; i < l.Count; i++)
                {
                    int random = Random.Range(0, l.Count);

                    temp = l[random];
                    l[random] = l[i];
                    l[i] = temp;
                }
            }
        }

        public static void AddUnique<T>(this List<T> l, T element)
        {
            // Contains uses the element type's equality, so an equal value counts as already
            // present.
            if (!l.Contains(element))
            {
                l.Add(element);
            }
        }

        public static void ClearNulls<T>(this List<T> l)
        {
            // Walks backwards so RemoveAt does not skip the element that moves into the freed
            // slot.
            for (int i = l.Count - 1; i >= 0; i--)
            {
                if (l[i] == null)
                {
                    l.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Builds a new list without the nulls; the remaining elements are the same objects, not
        /// duplicates.
        /// </summary>
        public static List<T> Copy<T>(this List<T> l)
        {
            List<T> result = new List<T>();

            foreach (T item in l)
            {
                if (item != null)
                    result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Appends every element in order, duplicates included; a null toAdd throws.
        /// </summary>
        public static void AddList<T>(this List<T> l, List<T> toAdd)
        {
            foreach (T t in toAdd)
            {
                l.Add(t);
            }
        }

        public static bool IsUp(this Vector2 v, float threshold)
        {
            // A normalized vector has length 1, or 0 for the zero vector, so the first check
            // rejects (0, 0). Example with threshold 0.5: (0.2, 0.8) is up, but (0.6, 0.8) is not
            // because abs(x) is not below 0.5.
            return v.normalized.magnitude >= threshold && Mathf.Abs(v.x) < threshold && v.y >= threshold;
        }
        public static bool IsDown(this Vector2 v, float threshold)
        {
            // This checks y <= -threshold, so a small y does not pass. Example,
            // threshold 0.5: (0, 0.3) does not count as down.
            return v.normalized.magnitude >= threshold && Mathf.Abs(v.x) < threshold && v.y <= -threshold;
        }
        public static bool IsLeft(this Vector2 v, float threshold)
        {
            // Horizontal version of the same test: y must stay within the threshold and x must be
            // at most minus the threshold.
            return v.normalized.magnitude >= threshold && Mathf.Abs(v.y) < threshold && v.x <= -threshold;
        }
        public static bool IsRight(this Vector2 v, float threshold)
        {
            return v.normalized.magnitude >= threshold && Mathf.Abs(v.y) < threshold && v.x >= threshold;
        }

    }
}
