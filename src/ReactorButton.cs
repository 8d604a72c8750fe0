/*
 * Drives one reactor panel option for a fixed reactorSpec, shown or hidden by the panel's rules,
 * and forwards clicks to ReactorPanel.SelectOption. The selected highlight is tinted by the index
 * that IsProducingResource returns for the spec's resource in the selected reactor's cave. The
 * tooltip adds production text for that same cave.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class ReactorButton : MonoBehaviour, IBaseTooltipFiller
	{
		public ReactorSpec reactorSpec;
		[SerializeField] ReactorPanel reactorPanel;
		[SerializeField] Image selectedImage;
		[SerializeField] Image iconImage;
		[SerializeField] Image lockImage;
		[SerializeField] InputListener inputListener;

		LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

		public void ShowSelected(ReactorSpec selectedSpec)
		{
			if (reactorPanel.CanOptionBeOnPanel(reactorSpec))
			{
				gameObject.SetActive(true);
				lockImage.gameObject.SetActive(!reactorPanel.IsOptionUnlocked(reactorSpec));
				iconImage.sprite = reactorSpec.icon;

				if (reactorSpec == selectedSpec)
				{
					selectedImage.gameObject.SetActive(true);
					int fleetIndex = Hub.cavesLogic.IsProducingResource(reactorSpec.resourceSpec, reactorPanel.selected.cave);
					selectedImage.color = Hub.configUI.colorParams.GetMarkerColor(fleetIndex, true, true);
				}
				else
				{
					selectedImage.gameObject.SetActive(false);
				}
			}
			else gameObject.SetActive(false);
		}

		public void Press(bool doubleClick)
		{
			reactorPanel.SelectOption(reactorSpec, doubleClick);
		}

		public void SetGamepadImmediate()
		{
			inputListener.SetGamepadImmediate();
		}

		public bool ShouldShowTooltip()
		{
			return reactorSpec != null;
		}

		public void FillTooltip(BaseTooltipVisual tooltipVisual)
		{
			var label = (BaseTooltipVisualLabel)tooltipVisual;
			string text = "<b>" + reactorSpec.labelTran.GetText() + "</b>";

			// Production text is added only for specs that have a resource and are not the empty
			// turret spec, and only when that text is non-empty; otherwise the tooltip shows just
			// the bold label.
			if (reactorSpec != null && reactorSpec.resourceSpec != null && reactorSpec != Hub.turretSpecs.empty)
			{
				int fleetIndex = Hub.cavesLogic.IsProducingResource(reactorSpec.resourceSpec, reactorPanel.selected.cave);
				string resourceProducingText = Hub.textLogic.GetResourceProducingText(reactorSpec.resourceSpec, true, fleetIndex, reactorPanel.selected.cave);

				if (resourceProducingText.Length > 0)
					text += "\n" + resourceProducingText;
			}

			label.FillTooltip(text);
		}
	}
}
