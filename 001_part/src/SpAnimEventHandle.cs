/*
 * Emits particles from fx whenever ShowEffect is called.
 */
using UnityEngine;

public class SpAnimEventHandle : MonoBehaviour {
	public ParticleEmitter fx;

	void ShowEffect(){
		fx.Emit();
	}
}
