/*
 * Shows its first child and plays that child's particle system when hit, and hides the child on
 * reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunBoard : MonoBehaviour {

	public float runPosition;

	public void onHit()
	{
		transform.GetChild (0).gameObject.SetActive (true);
		transform.GetChild (0).gameObject.GetComponent<ParticleSystem> ().Play ();
	}
	public void reset()
	{
		transform.GetChild (0).gameObject.SetActive (false);
	}
}
