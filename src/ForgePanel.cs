/*
 * Lets the player change what a built forge produces, boost it, manage its runes or demolish it.
 * Show opens on a forge with its current spec preselected, or with the structure's default spec
 * when showDefault is set. Update then refreshes boost time, runes, options and position every
 * frame. Option buttons call SelectOption, and ConfirmOption applies the chosen spec to the forge.
 * Closing while the default is still preselected applies that default if the forge does not
 * already use it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class ForgePanel : StructurePanel
	{
		[HideInInspector] public Forge selected;
		[HideInInspector] public ForgeSpec selectedSpec;

		LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
		GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

		[SerializeField] ResourceBoardPanel boardPanel;
		[SerializeField] RectTransform rectTransform;
		[SerializeField] BoostButton boostButton;
		[SerializeField] GameObject demolishDialog;
		[SerializeField] TextMeshProUGUI headerText;

		[Header("Options Group")]
		[SerializeField] List<ForgeButton> optionsButtons;
		[SerializeField] GridLayoutGroup gridLayout;
		[SerializeField] float panelExtraSizeY;

		[Header("Description Group")]
		[SerializeField] TextMeshProUGUI labelDetailText;
		[SerializeField] TextMeshProUGUI descriptionDetailText;
		[SerializeField] TextMeshProUGUI descriptionButtonText;

		/// <summary>
		/// Set by Show when opened with the default preselected; read and cleared on close.
		/// </summary>
		bool showDefault;

		public void Show(bool show, Forge forge = null, bool showDefault = false)
		{
			StopAllCoroutines();

			if (show)
			{
				this.showDefault = showDefault;

				// Hides a demolish dialog left open from an earlier selection.
				demolishDialog.SetActive(false);
				this.gameObject.TransitionIn();
				this.selected = forge;
				this.selectedSpec = forge.forgeSpec;

				if (showDefault)
					this.selectedSpec = (ForgeSpec)selected.structureSpec.defaultSpec;

				if (this.selectedSpec != null)
				{
					foreach (var optionButton in optionsButtons)
					{
						if (optionButton.forgeSpec == this.selectedSpec)
							optionButton.SetGamepadImmediate();
					}
				}

				headerText.text = forge.structureSpec.labelTran.GetText();

				runeSlotPanel.InitPanel();

				UpdatePanel();
				UpdatePosition(true);
				StartCoroutine("ResizeCoroutine");
			}
			else
			{
				// Example: a new forge with default spec D is opened with showDefault. If the
				// player closes without picking another option, selectedSpec is still D and
				// differs from the forge's spec, so D is applied. A different spec picked but not
				// confirmed applies nothing.
				if (this.showDefault &&
					this.selectedSpec == (ForgeSpec)selected.structureSpec.defaultSpec &&
					selected.forgeSpec != this.selectedSpec)
				{
					selected.ChangeForge(this.selectedSpec);
					Hub.UpdateQueue.idleWorkers = true;
					Hub.UpdateQueue.caves = true;
				}

				this.showDefault = false;

				if (this.selected != null)
				{
					this.selected.SetGamepadImmediate();
					this.selected = null;
				}

				this.gameObject.TransitionOut();
			}
		}

		/// <summary>
		/// Waits a frame so the grid's preferredHeight matches the buttons toggled by
		/// FillOptionsGroup before setting the panel height.
		/// </summary>
		IEnumerator ResizeCoroutine()
		{
			yield return null;

			rectTransform.sizeDelta = new Vector2
			(
				rectTransform.sizeDelta.x,
				gridLayout.preferredHeight + panelExtraSizeY
			);
		}

		void Update()
		{
			UpdatePanel();
		}

		public void UpdatePanel()
		{
			if (selected != null)
			{
				boostButton.UpdateTime(selected.boostedTime);
				FillRunes();
				FillOptionsGroup();
				// Positioning runs last because it can close the panel and clear selected, which
				// the earlier steps dereference.
				UpdatePosition(false);
			}
			else Show(false, null, false);
		}

		void UpdatePosition(bool first)
		{
			if (selected != null)
			{
				var newPos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(selected.transform.position);
				newPos.z = transform.position.z;

				if (first)
				{
					float pivotX = newPos.x < Hub.uiLogic.cameraLogic.cam.pixelWidth / 2.0f ? -0.1f : 1.1f;
					rectTransform.pivot = new Vector2(pivotX, rectTransform.pivot.y);
				}

				transform.position = newPos;

				if (first && Hub.levelLogic.focusOnMarker) Hub.uiLogic.FitOnSafeZone(rectTransform);
				else if (!BaseUtility.ScreenPosInScreen(transform.position)) Show(false, null, false);
			}
		}

		void FillOptionsGroup()
		{
			foreach (var optionButton in optionsButtons)
			{
				optionButton.ShowSelected(this.selectedSpec);
			}

			if (this.selectedSpec != null)
			{
				labelDetailText.text = this.selectedSpec.GetLabel();
				descriptionDetailText.text = this.selectedSpec.GetDescription();

				// Only the first resource spec's materials are listed on the board.
				if (this.selectedSpec.resourceSpecs.Count > 0) boardPanel.SetResources(Hub.configText.panels_materialsTran.GetText(), this.selectedSpec.resourceSpecs[0].materials, null, false, true, selected.cave);
				else                                           boardPanel.SetResources("");

				// Button text priority: research if locked, then max reached, then accept.
				descriptionButtonText.text = !IsOptionUnlocked(this.selectedSpec) ? Hub.configText.panels_researchTran.GetText() :
											  selected.IsMaxReached(this.selectedSpec) ? Hub.configText.panels_maxReachedTran.GetText() :
																						 Hub.configText.panels_acceptTran.GetText();
			}
		}

		public void SelectOption(ForgeSpec forgeSpec, bool doubleClick)
		{
			if (this.selectedSpec != forgeSpec)
			{
				this.selectedSpec = forgeSpec;
				UpdatePanel();
			}
			else if (doubleClick || GHub.IsGamepad) ConfirmOption();
		}

		public void ConfirmOption()
		{
			if (selected != null && selectedSpec != null)
			{
				// The max-reached check comes before the unlock check, so such a spec only plays
				// the not-enough sound and keeps the panel open.
				if (selected.IsMaxReached(this.selectedSpec))
				{
					SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
					return;
				}

				if (IsOptionUnlocked(selectedSpec))
				{
					Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_changeResource);

					selected.ChangeForge(selectedSpec);

					foreach (var resourceSpec in selectedSpec.resourceSpecs)
					{
						Hub.resourceLogic.AddToHudResources(resourceSpec);
					}

					Hub.UpdateQueue.HUD = true;
					Hub.UpdateQueue.allWorkers = true;
					Hub.UpdateQueue.caves = true;

					Show(false, null, false);
				}
				else Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
			}
		}

		public bool IsOptionUnlocked(ForgeSpec forgeSpec)
		{
			return Hub.upgradesLogic.IsUpgradeUnlocked(forgeSpec.upgradeSpec);
		}

		public bool CanOptionBeOnPanel(ForgeSpec forgeSpec)
		{
			// The empty spec is always listed. Other specs must belong to the selected forge's
			// structure spec, pass the region flag check and satisfy CanProduce; this needs
			// selected to be set.
			if (forgeSpec == Hub.forgeSpecs.empty) return true;

			if (forgeSpec != null && selected.structureSpec == forgeSpec.structureSpec)
			{
				return (forgeSpec.upgradeSpec == null || forgeSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag) &&
						selected.CanProduce(forgeSpec);
			}

			return false;
		}

		public override void HidePanel()
		{
			Show(false, null, false);
		}

		/// <summary>
		/// A first cancel closes any open rune slot panels; a later cancel closes this panel.
		/// </summary>
		public void ReactToCancel()
		{
			if (runeSlotPanel.HasOpenPanels()) runeSlotPanel.HidePanels();
			else                               Show(false, null, false);
		}

		public override Structure GetSelectedStructure()
		{
			return this.selected;
		}

		/// <summary>
		/// Only opens the confirmation dialog; ConfirmDemolishForge does the demolition and closes
		/// the panel.
		/// </summary>
		public void DemolishForge()
		{
			demolishDialog.TransitionIn(false, true);
		}

		public void CancelDemolishForge()
		{
			demolishDialog.TransitionOut(false);
		}

		public void ConfirmDemolishForge()
		{
			Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_demolish);
			selected.DemolishForge();
			Show(false, null, false);
		}
	}
}
