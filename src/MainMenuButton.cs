/*
 * Menu button wrapper that writes one text into the label of each of its four visual states, so
 * the caption matches whichever state is shown, and passes gamepad focus on to its InputListener.
 */
using TMPro;
using UnityEngine;

namespace Game
{
	public class MainMenuButton : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI normalTextLabel;
		[SerializeField] private TextMeshProUGUI disabledTextLabel;
		[SerializeField] private TextMeshProUGUI highlightTextLabel;
		[SerializeField] private TextMeshProUGUI downTextLabel;

		[SerializeField] private InputListener inputListener;


		public void SetText(string text)
		{
			normalTextLabel.text = text;
			disabledTextLabel.text = text;
			highlightTextLabel.text = text;
			downTextLabel.text = text;
		}


		public void SetGamepadImmediate()
		{
			inputListener.SetGamepadImmediate();
		}
	}
}
