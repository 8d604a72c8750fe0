/*
 * Data for one postcard: its unlock save flag, image and label, and whether the arrows may step to
 * its neighbours.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "PostcardSpec", menuName = "Spec/MainMenu/Postcards/Single")]
	public class PostcardSpec : BaseSpec
	{
		public BaseSaveBoolSpec unlockedSpec;

		public Sprite image;
		
		public bool canSeePrevious;
		public bool canSeeNext;
		
		public Translation labelTran;
	}
}
