/*
 * Removes from the scene the GameObject this component is attached to.
 */
using UnityEngine;

public class DestroyGameObject : MonoBehaviour {

	public void DestroyMe(){
		Destroy (gameObject);
	}

}
