// Stand-in for the iTween animation library: MoveTo moves an object to "position" (local when
// "islocal") over "time" seconds of game time, then sends "onComplete" to "onCompleteTarget"
// (else to the moved object). A new MoveTo on an object replaces the one running.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 _from, _to;
	bool _local;
	float _time, _elapsed;
	string _onComplete;
	GameObject _onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (Component c in target.components.ToArray())
			if (c is iTween) {
				((iTween)c).enabled = false;
				Destroy(c);
			}
		iTween tween = target.AddComponent<iTween>();
		tween._local = args["islocal"] is bool && (bool)args["islocal"];
		tween._from = tween._local ? target.transform.localPosition : target.transform.position;
		tween._to = (Vector3)args["position"];
		tween._time = args["time"] == null ? 1 : System.Convert.ToSingle(args["time"]);
		tween._onComplete = args["onComplete"] as string;
		tween._onCompleteTarget = args["onCompleteTarget"] as GameObject ?? target;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		float t = _time <= 0 ? 1 : System.Math.Min(1, _elapsed / _time);
		Vector3 p = _from + (_to - _from) * t;
		if (_local)
			transform.localPosition = p;
		else
			transform.position = p;
		if (t < 1)
			return;
		Destroy(this);
		if (_onComplete != null && _onCompleteTarget != null)
			_onCompleteTarget.SendMessage(_onComplete);
	}
}
