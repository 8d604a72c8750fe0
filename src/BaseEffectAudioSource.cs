using UnityEngine;
namespace Game
{
	public class BaseEffectAudioSource : MonoBehaviour
	{
		public AudioSource audioSource;
		public BaseAudioElement audioElement;
		public bool fadingOut;
		public void FadeOut() { throw new System.NotImplementedException(); }
	}
}
