/*
 * Links every child ParallaxElement, inactive ones included, to this manager on Awake. Uses the
 * main camera when no camera is assigned.
 */
using UnityEngine;

namespace Game
{
	public class ParallaxManager : MonoBehaviour
	{
		public ParallaxConfig parallaxConfig;

		public Camera parallaxCamera;
		public Transform parallaxCenter;

		private void Awake()
		{
			if (parallaxCamera == null)
			{
				parallaxCamera = Camera.main;
			}

			SetParallaxManager();
		}

		public void SetParallaxManager()
		{
			ParallaxElement[] parallaxElements = GetComponentsInChildren<ParallaxElement>(true);
			foreach (ParallaxElement parallaxElement in parallaxElements)
			{
				parallaxElement.parallaxManager = this;
			}
		}
	}
}
