/*
 * Lays out a row of resource items for a resource set and sizes the board to fit. SetResources
 * works on a copy of the set. It reuses existing items when the resource kinds and their order
 * match the previous call, and otherwise destroys and rebuilds them. The width is recalculated
 * after a rebuild, on enable, or through GetSize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Game {
    public class ResourceBoardPanel : MonoBehaviour {

        /// <summary>
        /// A copy of the last shown set, compared by IsSameSet to decide whether items can be
        /// reused.
        /// </summary>
        [HideInInspector] public ResourceSet currentSet;

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private TextMeshProUGUI titleText;
        [SerializeField] private ResourceBoardItem itemPrefab;
        [SerializeField] private HorizontalLayoutGroup horizontalGroup;
        [SerializeField] private float minSize;
        [SerializeField] private bool marker;
        [SerializeField] private bool addToBoostWatch;

        public InputListener inputListener;
        public bool elementsHaveGamepadNavigation;
        public bool elementsAreGamepadInteractable;
        public bool canPress;
        public UnityEvent<ResourceBoardItem> pressEvent;
        private List<ResourceBoardItem> boardItems = new List<ResourceBoardItem>();

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public void SetResources(string title, ResourceSet set = null, ResourceSet checkAvailable = null, bool showZeros = false, bool checkProducing = false, Cave checkCave = null) {
            if(set != null) {
                // Trim is applied to this copy, not to the argument.
                set = set.Copy();
                if(!showZeros) {
                    set.Trim();
                }
            }

            // The comparison runs after trimming, so it sees the same element list the loop below
            // draws.
            bool sameSet = IsSameSet(set);
            if(set == null || !sameSet) {
                // Children are deactivated as well as destroyed. Destroy takes effect only at the
                // end of the frame, so they would otherwise still show and count in the layout
                // this frame.
                for(int i = 0; i < horizontalGroup.transform.childCount; i++) {
                    horizontalGroup.transform.GetChild(i).gameObject.SetActive(false);
                    Destroy(horizontalGroup.transform.GetChild(i).gameObject);
                }
                boardItems.Clear();
            }

            if(set != null) {
                // Space warnings apply only when the comparison set is the player's own resource
                // set, checked by reference.
                bool warnSpace = checkAvailable == Hub.State.resourceSet;
                List<ResourceSetElement> elems = set.GetAll();
                for(int i = 0; i < elems.Count; i++) {
                    ResourceSetElement elem = elems[i];
                    if(elem != null && elem.ResourceSpec != null && ((elem.Quantity > 0) || showZeros)) {
                        // Items are reused by position: with the same kinds in the same order,
                        // item i is refreshed in place instead of being recreated.
                        if(sameSet && boardItems.Count > i) {
                            boardItems[i].SetResource(elem, checkAvailable?.Get(elem.ResourceSpec), checkProducing, checkCave, warnSpace, marker);
                        } else {
                            ResourceBoardItem boardItem = Instantiate(itemPrefab.gameObject, horizontalGroup.transform).GetComponent<ResourceBoardItem>();
                            boardItem.boardPanel = this;
                            boardItem.SetResource(elem, checkAvailable?.Get(elem.ResourceSpec), checkProducing, checkCave, warnSpace, marker);
                            boardItems.Add(boardItem);
                        }
                    }
                }

                // Boards flagged addToBoostWatch register with the resource logic only when
                // compared against the player's resources.
                if(addToBoostWatch && warnSpace) {
                    Hub.resourceLogic.AddToWatchBoard(this);
                }
            }
            currentSet = set?.Copy();

            titleText.text = title;
            if(set == null || !sameSet) {
                CalculateSize();
            }
        }

        /// <summary>
        /// A match means equal element counts and the same resource spec at each position;
        /// quantities are ignored. Two nulls also count as the same.
        /// </summary>
        private bool IsSameSet(ResourceSet newSet) {
            if(currentSet == null && newSet == null) {
                return true;
            }
            if(currentSet == null || newSet == null) {
                return false;
            }
            if(currentSet.GetAll().Count != newSet.GetAll().Count) {
                return false;
            }
            List<ResourceSetElement> currentElements = currentSet.GetAll();
            List<ResourceSetElement> newElements = newSet.GetAll();
            for(int i = 0; i < currentElements.Count; i++) {
                if(newElements[i].ResourceSpec != currentElements[i].ResourceSpec) {
                    return false;
                }
            }
            return true;
        }

        private void OnEnable() {
            CalculateSize();
        }

        private void CalculateSize() {
            horizontalGroup.CalculateLayoutInputHorizontal();
            // The width is the largest of the title's flexible width, the items' preferred width
            // and minSize. The height is kept.
            rectTransform.sizeDelta = new Vector2(Mathf.Max(titleText.flexibleWidth, horizontalGroup.preferredWidth, minSize), rectTransform.sizeDelta.y);
        }

        public Vector2 GetSize() {
            CalculateSize();
            return rectTransform.sizeDelta;
        }
    }
}
