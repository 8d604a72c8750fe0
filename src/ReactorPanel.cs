/*
 * Lets the player choose a reactor's spec, boost it or manage its runes. It follows the forge
 * panel's flow, but has no resizing, demolition or max-reached limit. Show opens on a reactor with
 * its current spec, or with the structure's default when showDefault is set. Update refreshes
 * boost time, runes, options and position each frame while selected is set. ConfirmOption applies
 * an unlocked spec through ChangeReactor, and closing while the default is still preselected
 * applies that default.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Game
{
	public class ReactorPanel : StructurePanel
	{
		[HideInInspector] public Reactor selected;
		[HideInInspector] public ReactorSpec selectedSpec;

		LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
		GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

		[SerializeField] RectTransform rectTransform;
		[SerializeField] BoostButton boostButton;

		[Header("Options Group")]
		[SerializeField] List<ReactorButton> optionsButtons;

		[Header("Description Group")]
		[SerializeField] TextMeshProUGUI descriptionDetailText;
		[SerializeField] TextMeshProUGUI descriptionButtonText;

		/// <summary>
		/// True only between a Show with showDefault and the next close.
		/// </summary>
		bool showDefault;

		public void Show(bool show, Reactor reactor = null, bool showDefault = false)
		{
			if (show)
			{
				this.showDefault = showDefault;

				this.gameObject.TransitionIn();
				this.selected = reactor;
				this.selectedSpec = reactor.reactorSpec;

				if (showDefault) this.selectedSpec = (ReactorSpec)selected.structureSpec.defaultSpec;
				
				if (this.selectedSpec != null)
				{
					foreach (var optionButton in optionsButtons)
					{
						if (optionButton.reactorSpec == this.selectedSpec)
							optionButton.SetGamepadImmediate();
					}
				}

				runeSlotPanel.InitPanel();

				UpdatePanel();
				UpdatePosition(true);
			}
			else
			{
				// Commits the preselected default on close when the reactor does not already use
				// it; a different, unconfirmed choice is discarded.
				if (this.showDefault &&
					this.selectedSpec == (ReactorSpec)selected.structureSpec.defaultSpec &&
					this.selected.reactorSpec != this.selectedSpec)
				{
					selected.ChangeReactor(this.selectedSpec);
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
				// Runs last because it may close the panel and clear selected.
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
					// Example: a marker at x 1500 on a 1920-wide camera is right of 960, giving
					// pivot 1.1, so the panel extends left of the marker.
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
				descriptionDetailText.text = "<b>" + this.selectedSpec.labelTran.GetText() + "</b>\n" + this.selectedSpec.GetDescription();
				// There is no max-reached state here: the button reads accept when unlocked and
				// research otherwise.
				descriptionButtonText.text = IsOptionUnlocked(this.selectedSpec) ? Hub.configText.panels_acceptTran.GetText() :
																				   Hub.configText.panels_researchTran.GetText();
			}
		}
		
		public void SelectOption(ReactorSpec reactorSpec, bool doubleClick)
		{
			if (this.selectedSpec != reactorSpec)
			{
				this.selectedSpec = reactorSpec;
				UpdatePanel();
			}
			else if (doubleClick || GHub.IsGamepad) ConfirmOption();
		}

		/// <summary>
		/// Locked specs open their upgrade panel instead. After a change, only the all-workers
		/// update flag is raised before the panel closes.
		/// </summary>
		public void ConfirmOption()
		{
			if (selected != null && selectedSpec != null)
			{
				if (IsOptionUnlocked(selectedSpec))
				{
					Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_changeResource);

					selected.ChangeReactor(selectedSpec);

					Hub.UpdateQueue.allWorkers = true;

					Show(false, null, false);
				}
				else Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
			}
		}

		public bool IsOptionUnlocked(ReactorSpec reactorSpec)
		{
			return Hub.upgradesLogic.IsUpgradeUnlocked(reactorSpec.upgradeSpec);
		}

		/// <summary>
		/// Null specs are hidden; specs without an upgrade show, others only when their regionFlags
		/// do not exceed the current region flag.
		/// </summary>
		public bool CanOptionBeOnPanel(ReactorSpec reactorSpec)
		{
			return reactorSpec != null &&
				   (reactorSpec.upgradeSpec == null || reactorSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag);
		}

		public override void HidePanel()
		{
			Show(false, null, false);
		}

		/// <summary>
		/// Cancel first closes open rune slot panels, then the panel itself.
		/// </summary>
		public void ReactToCancel()
		{
			if (runeSlotPanel.HasOpenPanels()) runeSlotPanel.HidePanels();
			else                               Show(false, null, false);
		}

		public override Structure GetSelectedStructure()
		{
			return selected;
		}
	}
}
