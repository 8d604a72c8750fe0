using UnityEngine;
namespace Game
{
	public class BaseParticleFade : MonoBehaviour
	{
		public void FadeOut() { throw new System.NotImplementedException(); }
	}
}
