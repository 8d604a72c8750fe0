using UnityEngine;
namespace Game
{
	public class ConfirmPanel : MonoBehaviour
	{
		public void Show(bool show) { throw new System.NotImplementedException(); }
	}
}
