/*
 * Stores this GameObject's UILabel component when Start runs; Update does nothing.
 */
using UnityEngine;

public class MyHighScore : MonoBehaviour {
	private UILabel	_label;
	public bool _prefix;

	public MyHighScore() {
	}

	void Start() {
		_label = this.GetComponent( typeof( UILabel ) ) as UILabel;
	}

	void Update () {
	}
}
