/*
 * List asset of postcards with a named field for each one. PostcardPanel steps through the list
 * from GetList, so neighbours follow list order, not these fields, and each spec's canSeePrevious
 * and canSeeNext must agree with that order.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "PostcardSpecs", menuName = "Spec/MainMenu/Postcards/List")]
	public class PostcardSpecs : BaseSpecList<PostcardSpec>
	{
		public PostcardSpec intro;
		public PostcardSpec ending;
		
		public PostcardSpec postcard_1_1;
		public PostcardSpec postcard_1_2;
		public PostcardSpec postcard_1_3;
		
		public PostcardSpec postcard_2_1;
		public PostcardSpec postcard_2_2;
		public PostcardSpec postcard_2_3;
		
		public PostcardSpec postcard_3_1;
		public PostcardSpec postcard_3_2;
		public PostcardSpec postcard_3_3;
		
		public PostcardSpec postcard_4_1;
		public PostcardSpec postcard_4_2;
		public PostcardSpec postcard_4_3;
		
		public PostcardSpec postcard_5_1;
		public PostcardSpec postcard_5_2;
		public PostcardSpec postcard_5_3;
	}
}
