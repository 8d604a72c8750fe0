using UnityEngine;
namespace Game
{
	public class StartPanel : MonoBehaviour
	{
		public void Show(bool show) { throw new System.NotImplementedException(); }
	}
}
