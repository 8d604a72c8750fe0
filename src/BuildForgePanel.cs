/*
 * Lets the player pick a structure for a selected forge marker, pay its cost and build it. Show
 * anchors the panel to the marker. In auto-build mode, Show skips the UI and confirms the next
 * spec from a fixed priority list. While the panel is open, Update calls UpdatePanel every frame
 * to follow the marker on screen and refresh the option buttons and description from selectedSpec.
 * Selecting the same option again by double click or gamepad runs ConfirmOption, which builds and
 * then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class BuildForgePanel : MonoBehaviour
	{
		/// <summary>
		/// Marker the panel is attached to; UpdatePanel closes the panel whenever this is null.
		/// </summary>
		[HideInInspector] public ForgeMarker selected;
		[HideInInspector] public StructureSpec selectedSpec;

		LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
		GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

		[SerializeField] ResourceBoardPanel boardPanel;
		[SerializeField] RectTransform rectTransform;

		[Header("Options Group")]
		[SerializeField] List<BuildForgeButton> optionsButtons;
		[SerializeField] GridLayoutGroup gridLayout;
		[SerializeField] float panelExtraSizeY;

		[Header("Description Group")]
		[SerializeField] Image confirmButtonImage;
		[SerializeField] Sprite buildImage;
		[SerializeField] Sprite researchImage;
		[SerializeField] TextMeshProUGUI descriptionDetailText;
		[SerializeField] InputListener confirmButtonListener;

		public void Show(bool show, ForgeMarker forgeMarker = null)
		{
			StopAllCoroutines();

			if (show)
			{
				this.selected = forgeMarker;
				
				// Auto-build never shows the panel: the spec is chosen and confirmed at once.
				if (Hub.levelLogic.autoBuild)
				{
					this.selectedSpec = NextAutoBuild();
					ConfirmOption();
				}
				else
				{
					this.selectedSpec = null;
					
					this.gameObject.TransitionIn();
					UpdatePanel();
					UpdatePosition(true);
					StartCoroutine("ResizeCoroutine");
				}
			}
			else
			{
				if (selected != null)
				{
					selected.SetGamepadImmediate();
					selected = null;
				}

				this.gameObject.TransitionOut();
			}
		}

		/// <summary>
		/// Waits one frame so the grid's preferredHeight reflects the buttons FillOptionsGroup just
		/// toggled, then sets the panel height to that plus panelExtraSizeY; StopAllCoroutines in
		/// Show cancels a pending run.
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
				UpdatePosition(false);
				FillOptionsGroup();
			}
			else Show(false, null);
		}

		void UpdatePosition(bool first)
		{
			if (selected != null)
			{
				var newPos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(selected.transform.position);
				newPos.z = transform.position.z;

				if (first)
				{
					// A pivot outside the rect places the panel beside the marker, on the screen
					// half with more room. With a 1920-pixel camera, a marker at x 400 is left of
					// 960, so pivot x is -0.1 and the panel extends right of the marker.
					float pivotX = newPos.x < Hub.uiLogic.cameraLogic.cam.pixelWidth / 2.0f ? -0.1f : 1.1f;
					rectTransform.pivot = new Vector2(pivotX, rectTransform.pivot.y);
				}

				transform.position = newPos;

				// On first placement with focusOnMarker the panel is fitted into the safe zone;
				// otherwise it closes once its position leaves the screen.
				if (first && Hub.levelLogic.focusOnMarker) Hub.uiLogic.FitOnSafeZone(rectTransform);
				else if (!BaseUtility.ScreenPosInScreen(transform.position)) Show(false, null);
			}
		}

		void FillOptionsGroup()
		{
			foreach (var optionButton in optionsButtons)
			{
				optionButton.ShowSelected(selectedSpec);
			}

			if (selectedSpec != null)
			{
				confirmButtonListener.SetInteractable(true);
				descriptionDetailText.text = selectedSpec.labelTran.GetText() + "\n" + selectedSpec.descriptionTran.GetText();
				if (selectedSpec.buildCost != null) boardPanel.SetResources(Hub.configText.panels_priceTran.GetText(), selectedSpec.buildCost, Hub.State.resourceSet, false, true, null);
				else                                boardPanel.SetResources("");

				confirmButtonImage.sprite = IsOptionUnlocked(selectedSpec) ? buildImage : researchImage;
			}
			else
			{
				confirmButtonListener.SetInteractable(false);
				confirmButtonImage.sprite = buildImage;
				descriptionDetailText.text = "";
				boardPanel.SetResources("");
			}
		}

		/// <summary>
		/// A first click only selects an option; clicking the already selected option confirms it
		/// only on a double click or while gamepad input is active.
		/// </summary>
		public void SelectOption(StructureSpec structureSpec, bool doubleClick)
		{
			if (this.selectedSpec != structureSpec)
			{
				this.selectedSpec = structureSpec;
				UpdatePanel();
			}
			else if (doubleClick || GHub.IsGamepad) ConfirmOption();
		}

		public void ConfirmOption()
		{
			// No selection and the empty spec do nothing. A locked spec opens the upgrade panel
			// for its research. An unlocked spec is paid for before it is built; if
			// SubstractCostResources returns false, nothing is built and the panel stays open.
			if (selectedSpec != null && selectedSpec != Hub.structureSpecs.empty)
			{
				if (IsOptionUnlocked(selectedSpec))
				{
					if (Hub.resourceLogic.SubstractCostResources(selectedSpec.buildCost))
					{
						Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_build);
						BuildForge(selectedSpec);

						Show(false, null);
					}
					else SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
				}
				else Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
			}
		}

		public bool IsOptionUnlocked(StructureSpec structureSpec)
		{
			return Hub.upgradesLogic.IsUpgradeUnlocked(structureSpec.upgradeSpec);
		}

		/// <summary>
		/// Specs without an upgrade are allowed; others only when their regionFlags do not exceed
		/// the current region's flag.
		/// </summary>
		public bool CanOptionBeOnPanel(StructureSpec structureSpec)
		{
			return structureSpec != null &&
				   (structureSpec.upgradeSpec == null || structureSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag);
		}

		/// <summary>
		/// Creates the structure under the cave's structures layer at the marker's XY position and
		/// registers it with the marker and the cave data. It then raises the HUD, idle-worker and
		/// cave update flags. In auto-build the new forge gets the spec's default forge spec;
		/// otherwise the forge panel opens on it.
		/// </summary>
		void BuildForge(StructureSpec structureSpec)
		{
			var structureForgeGo = GameObject.Instantiate(structureSpec.structurePrefab, selected.cave.tileMap.layout.structuresLayer.transform);
			var structureForge = structureForgeGo.GetComponent<Forge>();

			structureForge.transform.SetPosXY(selected.transform.GetPosXY());
			structureForge.transform.SetLocalScaleXY(Vector2.one);

			structureForge.Init(selected);

			selected.cave.data.structures.Add(structureForge);
			selected.cave.data.hasBuilt = true;
			selected.BuildForge(structureForge);

			Hub.UpdateQueue.HUD = true;
			Hub.UpdateQueue.idleWorkers = true;
			Hub.UpdateQueue.caves = true;

			if (Hub.levelLogic.autoBuild) structureForge.ChangeForge((ForgeSpec)selectedSpec.defaultSpec);
			else                          Hub.uiLogic.ShowForgePanel(structureForge, true);
		}

		/// <summary>
		/// Returns the first spec in this priority list that is unlocked and not yet among the
		/// cave's structures, falling back to forgeSteel. Example: steel unlocked and built, golem
		/// locked, water unlocked and absent gives water.
		/// </summary>
		StructureSpec NextAutoBuild()
		{
			List<StructureSpec> autoBuildList = new List<StructureSpec>
			{
				Hub.structureSpecs.forgeSteel,
				Hub.structureSpecs.forgeGolem,
				Hub.structureSpecs.forgeWater,
				Hub.structureSpecs.farmFlower,
				Hub.structureSpecs.smithPotions,
				Hub.structureSpecs.forgeOil,
				Hub.structureSpecs.farmFruit,
				Hub.structureSpecs.farmMagicDust,
				Hub.structureSpecs.smithWeapons,
				Hub.structureSpecs.forgeUranium,
				Hub.structureSpecs.forgeDarkCrystal
			};

			foreach (var structureSpec in autoBuildList)
			{
				if (Hub.upgradesLogic.IsUpgradeUnlocked(structureSpec.upgradeSpec))
				{
					var missingBuild = true;

					foreach (var structure in selected.cave.data.structures)
					{
						if (structure.structureSpec == structureSpec)
						{
							missingBuild = false;
							break;
						}
					}

					if (missingBuild)
					{
						return structureSpec;
					}
				}
			}

			return Hub.structureSpecs.forgeSteel;
		}

		public void HidePanel()
		{
			Show(false, null);
		}
	}
}
