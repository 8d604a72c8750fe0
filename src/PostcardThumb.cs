/*
 * Gallery thumbnail for one postcard. It shows the image and glass when the card is unlocked or a
 * lock when it is not, and on press opens the postcard panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class PostcardThumb : MonoBehaviour
	{
		[SerializeField] private GalleryPanel galleryPanel;

		public PostcardSpec postcardSpec;
		
		[SerializeField] private Image postcardImage;
		[SerializeField] private Image glassImage;
		[SerializeField] private Image lockImage;

		[SerializeField] private InputListener inputListener;

		private bool unlocked = false;
		
		private GlobalHub GHub => GlobalHub.Instance;
		
		private MainMenuHub Hub => MainMenuHub.Instance;
		
		private bool IsUnlocked => GHub.ConfigGlobal.unlockAllPostcards || unlocked;


		private void OnEnable()
		{
			// The unlock flag is read again each time the thumb is enabled, so reopening the
			// gallery shows cards unlocked since; unlockAllPostcards overrides it through
			// IsUnlocked.
			unlocked = SaveManager.Instance.GetSaveData().GetBool(postcardSpec.unlockedSpec);
			postcardImage.sprite = postcardSpec.image;
			postcardImage.gameObject.SetActive(IsUnlocked);
			glassImage.gameObject.SetActive(IsUnlocked);
			lockImage.gameObject.SetActive(!IsUnlocked);
		}


		public void PressThumb()
		{
			if (IsUnlocked)
			{
				SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
				galleryPanel.ShowPostcardPanel(postcardSpec);
			}
			else
			{
				// Locked thumbs only play the lock sound and open nothing.
				SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_lock);
			}
		}


		public void SetGamepadImmediate()
		{
			inputListener.SetGamepadImmediate();
		}
	}
}
