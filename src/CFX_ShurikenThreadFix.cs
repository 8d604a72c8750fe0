using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	ParticleSystem[] systems;

	void OnEnable () {
		//stop all to avoid weird delay bug
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in systems) {
			p.Stop(true);
			p.Clear(true);
		}
		//wait 1 frame and start
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame () {
		// Waits one frame after the stop and clear, then replays the systems and their children.
		yield return null;
		
		foreach(var p in systems) {
			p.Play(true);
		}
	}
}
