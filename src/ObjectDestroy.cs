/*
 * Destroys its GameObject HowMany seconds after Start, or not at all when HowMany is zero.
 */
using UnityEngine;

public class ObjectDestroy : MonoBehaviour {
	public float HowMany;

	void Start () {
	
		if(HowMany == 0)return;

		Destroy(gameObject, HowMany);
	}

	public void atOnceDestroy () {
		Destroy(gameObject);

	}
}
