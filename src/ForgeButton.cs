/*
 * Drives one forge panel option for a fixed forgeSpec: ShowSelected hides the button when the
 * panel rejects the spec, otherwise shows its icon, a lock while locked and a highlight while
 * selected; Press forwards clicks to ForgePanel.SelectOption.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class ForgeButton : MonoBehaviour, IBaseTooltipFiller
	{
		public ForgeSpec forgeSpec;
		[SerializeField] ForgePanel forgePanel;
		[SerializeField] Image selectedImage;
		[SerializeField] Image iconImage;
		[SerializeField] Image lockImage;
		[SerializeField] InputListener inputListener;

		public void ShowSelected(ForgeSpec selectedSpec)
		{
			if (forgePanel.CanOptionBeOnPanel(forgeSpec))
			{
				gameObject.SetActive(true);
				lockImage.gameObject.SetActive(!forgePanel.IsOptionUnlocked(forgeSpec));
				iconImage.sprite = forgeSpec.icon;
				selectedImage.gameObject.SetActive(forgeSpec == selectedSpec);
			}
			else gameObject.SetActive(false);
		}

		public void Press(bool doubleClick)
		{
			forgePanel.SelectOption(forgeSpec, doubleClick);
		}

		public void SetGamepadImmediate()
		{
			inputListener.SetGamepadImmediate();
		}

		/// <summary>
		/// A tooltip is offered only when a spec is assigned.
		/// </summary>
		public bool ShouldShowTooltip()
		{
			return forgeSpec != null;
		}

		public void FillTooltip(BaseTooltipVisual tooltipVisual)
		{
			((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(forgeSpec.GetLabel());
		}
	}
}
