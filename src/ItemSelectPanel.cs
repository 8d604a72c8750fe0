/*
 * Lets the player swap an equipped item. Show opens with the currently equipped item and a
 * callback, buttons select options, and a second press confirms. Confirming moves one unit of
 * resources between the new and the old item in the level state, reports the choice through the
 * callback and closes. Closing any other way reports a cancel, and the callback is cleared after
 * it fires, so each callback runs at most once.
 */
namespace Game
{
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class ItemSelectPanel : MonoBehaviour
    {
        [Header("Options Group")]
        [SerializeField]
        private List<ItemSelectButton> optionsButtons;

        [Header("Description Group")]
        [SerializeField]
        private TextMeshProUGUI descriptionDetailText;

        /// <summary>
        /// The item equipped when the panel opened; confirming it again moves no resources.
        /// </summary>
        private ItemSpec equipedSpec;
        private ItemSpec selectedSpec;
        private System.Action<bool, ItemSpec> callback;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        public virtual void Show(bool show, ItemSpec selectedSpec, System.Action<bool, ItemSpec> callback)
        {
            if(show)
            {
                this.equipedSpec = selectedSpec;
                // The selection starts on the equipped item, and its button gets gamepad focus.
                this.selectedSpec = selectedSpec;
                if(selectedSpec != null)
                {
                    foreach(ItemSelectButton b in this.optionsButtons)
                    {
                        if(b.itemSpec == selectedSpec)
                        {
                            b.SetGamepadImmediate();
                        }
                    }
                }
                this.callback = callback;
                this.UpdatePanel();
                this.gameObject.TransitionIn();
            }
            else
            {
                // Closing without a confirm tells the caller with (false, null).
                if(this.callback != null)
                {
                    this.callback(false, null);
                    this.callback = null;
                }
                this.gameObject.TransitionOut(true);
            }
        }

        protected virtual void UpdatePanel()
        {
            this.FillOptionsGroup();
        }

        protected virtual void FillOptionsGroup()
        {
            foreach(ItemSelectButton b in this.optionsButtons)
            {
                b.ShowSelected(this.selectedSpec);
            }
            this.descriptionDetailText.text = this.selectedSpec != null ? "<b>" + this.selectedSpec.GetLabel() + "</b>\n" + this.selectedSpec.GetDescription(true) : "";
        }

        public virtual void SelectOption(ItemSpec itemSpec, bool doubleClick)
        {
            // A first press only selects; pressing the selected item again confirms it on a double
            // click or whenever a gamepad is in use.
            if(this.selectedSpec != itemSpec)
            {
                this.selectedSpec = itemSpec;
                this.UpdatePanel();
            }else if(doubleClick || this.GHub.IsGamepad)
            {
                this.ConfirmOption();
            }
        }

        public virtual void ConfirmOption()
        {
            if(this.selectedSpec != null && this.IsOptionAvailable(this.selectedSpec))
            {
                // Swapping costs one unit of the new item's resource and returns one of the old
                // item's; for example, going from equipped A to B takes one B and gives back one
                // A.
                if(this.selectedSpec != this.equipedSpec)
                {
                    if (this.selectedSpec.resourceSpec != null)
                    {
                        this.Hub.State.resourceSet.Substract(this.selectedSpec.resourceSpec, 1);
                    }
                    if (this.equipedSpec != null && this.equipedSpec.resourceSpec)
                    {
                        this.Hub.State.resourceSet.Add(this.equipedSpec.resourceSpec, 1);
                    }
                }
                this.callback(true, this.selectedSpec);
                // Cleared before Show(false) so the cancel call there doesn't fire after a
                // confirm.
                this.callback = null;
                this.Hub.audioLogic.PlaySoundOnUI(this.Hub.configAudio.items_change);
                this.Show(false, null, null);
            }
        }

        public virtual bool IsOptionAvailable(ItemSpec itemSpec)
        {
            return true;
        }

        public virtual int GetAvailableCount(ItemSpec itemSpec)
        {
            if(itemSpec.resourceSpec != null)
            {
                int count = this.Hub.State.resourceSet.GetQuantity(itemSpec.resourceSpec);
                // The equipped item counts one extra because a swap would return it; with none in
                // stock it reports 1 and stays listed.
                if(itemSpec == this.equipedSpec)
                {
                    count++;
                }
                return count;
            }else
            {
                return 1;
            }
        }

        public virtual void HidePanel()
        {
            this.Show(false, null, null);
        }
    }
}
