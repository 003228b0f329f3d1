// Stand-in for Unity's player (the frame loop and touch input), and the console that drives it:
// Step runs one frame as Unity would; Run reads commands (frames, wait, tap, swipe, type, key,
// pause, resume, show, quit) one a line. There is no renderer: `show` prints the active objects
// that lie on the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static readonly Queue<Action> _frameInput = new Queue<Action>();
		static Action _events;

		public static TextWriter Out = Console.Out;
		public static int Exceptions;

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void Register(MonoBehaviour b) { _behaviours.Add(b); }

		public static void Say(string line) { Out.WriteLine(line); }

		// ---- frames ----

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		static void Frame()
		{
			Input.touches.Clear();
			Input.keyDown = Input.keyUp = KeyCode.None;
			_events = null;
			if (_frameInput.Count > 0)
				_frameInput.Dequeue()();
			// Unity also calls Awake, FixedUpdate and LateUpdate, runs coroutines, and may call
			// OnGUI several times a frame. This loop calls only Start, then Update and OnGUI once
			// each.
			bool started = true;
			while (started) {
				started = false;
				foreach (MonoBehaviour b in _behaviours.ToArray())
					if (!b._started && Live(b)) {
						b._started = true;
						started = true;
						Call(b, "Start", null);
					}
			}
			foreach (string callback in new[] { "Update", "OnGUI" })
				foreach (MonoBehaviour b in _behaviours.ToArray())
					if (b._started && Live(b))
						Call(b, callback, null);
			if (_events != null)
				_events();
			DestroyMarked();
			Time.time += Time.deltaTime;
		}

		static bool Live(MonoBehaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Calls a method of that name (any visibility, none or one parameter); an exception is printed and counted.</summary>
		internal static void Call(object target, string name, object arg)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!_methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
							m = candidate;
				_methods[key] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Exceptions++;
				Exception inner = e.InnerException;
				string at = (inner.StackTrace ?? "").Split('\n')[0].Trim();
				Say("[exception] " + inner.GetType().Name + ": " + inner.Message + " " + at);
			}
		}

		// ---- objects ----

		internal static void MarkForDestroy(Object obj)
		{
			if ((object)obj != null && !_toDestroy.Contains(obj))
				_toDestroy.Add(obj);
		}

		static void DestroyMarked()
		{
			Object[] marked = _toDestroy.ToArray();
			_toDestroy.Clear();
			foreach (Object obj in marked) {
				GameObject go = obj as GameObject;
				if (go != null) {
					if (go.transform.parent != null)
						go.transform.parent.children.Remove(go.transform);
					DestroyTree(go);
				} else if (obj is Component && !obj._destroyed) {
					Component c = (Component)obj;
					c.gameObject.components.Remove(c);
					DestroyComponent(c);
				} else {
					obj._destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			if (go._destroyed)
				return;
			go._destroyed = true;
			_objects.Remove(go);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour) {
				// Unity sends OnDestroy to any script whose Awake ran, even one that never
				// started. Here a script that never reached Start gets no OnDestroy.
				if (((MonoBehaviour)c)._started)
					Call(c, "OnDestroy", null);
				_behaviours.Remove((MonoBehaviour)c);
			}
			c._destroyed = true;
		}

		/// <summary>Destroys every object at once.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray())
				DestroyTree(go);
			_toDestroy.Clear();
			_frameInput.Clear();
			Exceptions = 0;
		}

		internal static GameObject FindActive(string name)
		{
			foreach (GameObject go in _objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>A path of names from a root object, or #id.</summary>
		public static GameObject Find(string path)
		{
			if (path.StartsWith("#")) {
				foreach (GameObject go in _objects)
					if ("#" + go.GetInstanceID() == path)
						return go;
				return null;
			}
			string[] names = path.Split('/');
			foreach (GameObject go in _objects) {
				if (go.transform.parent != null || go.name != names[0])
					continue;
				Transform t = go.transform;
				for (int i = 1; i < names.Length && t != null; i++)
					t = t.FindChild(names[i]);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// Unlike Unity, which copies only serialized fields and runs Awake on the copy, this
		/// copies every declared field, private ones included, and calls nothing on the copy before
		/// the next frame's Start.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object made in new List<Object>(map.Values))
				if (made is Component && !(made is Transform))
					foreach (FieldInfo f in Fields(made.GetType())) {
						object value = f.GetValue(made);
						Object o = value as Object;
						Object mapped;
						if (o != null && map.TryGetValue(o, out mapped))
							f.SetValue(made, mapped);
						// Arrays of other types, lists and plain class objects are shared between
						// original and copy here, whereas Unity gives the copy its own serialized
						// ones.
						Array array = value as Array;
						if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
							array = (Array)array.Clone();
							for (int i = 0; i < array.Length; i++) {
								Object e = (Object)array.GetValue(i);
								if (e != null && map.TryGetValue(e, out mapped))
									array.SetValue(mapped, i);
							}
							f.SetValue(made, array);
						}
					}
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.localRotation = source.transform.localRotation;
			if (parent != null) {
				SetParentRaw(t, parent);
			}
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Fields(c.GetType()))
					f.SetValue(n, f.GetValue(c));
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, t, map);
			return copy;
		}

		static readonly FieldInfo _parentField = typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic);

		static void SetParentRaw(Transform t, Transform parent)
		{
			_parentField.SetValue(t, parent);
			parent.children.Add(t);
		}

		/// <summary>The fields a component's own classes declare (not the engine's bookkeeping).</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// ---- input ----

		/// <summary>Where an object is, in UI pixels from the centre of its root.</summary>
		public static Vector3 UIPosition(GameObject go)
		{
			Transform root = go.transform;
			while (root.parent != null)
				root = root.parent;
			float s = root.localScale.y == 0 ? 1 : root.localScale.y;
			return (go.transform.position - root.position) / s;
		}

		static Vector2 ScreenPoint(Vector3 ui) { return new Vector2(ui.x + Screen.width / 2, ui.y + Screen.height / 2); }

		/// <summary>A touch begins on the object, and ends in place on the next frame (two frames run).</summary>
		public static void Tap(GameObject target) { Touch(target, new Vector3(0, 0, 0), true); }

		/// <summary>A touch begins on the object and ends 40 px away in that direction on the next frame.</summary>
		public static void Swipe(GameObject target, string direction)
		{
			Vector3 d = direction == "up" ? new Vector3(0, 40) : direction == "down" ? new Vector3(0, -40) :
				direction == "left" ? new Vector3(-40, 0) : new Vector3(40, 0);
			Touch(target, d, false);
		}

		static void Touch(GameObject target, Vector3 move, bool click)
		{
			Vector2 start = ScreenPoint(UIPosition(target));
			Vector2 end = new Vector2(start.x + move.x, start.y + move.y);
			_frameInput.Enqueue(delegate {
				Input.touches.Add(new Touch { phase = TouchPhase.Began, position = start });
				_events = delegate { target.SendMessage("OnPress", true); };
			});
			_frameInput.Enqueue(delegate {
				Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = end });
				_events = delegate {
					target.SendMessage("OnPress", false);
					if (click)
						target.SendMessage("OnClick");
				};
			});
			Step(2);
		}

		/// <summary>The key goes down in one frame and up in the next (two frames run).</summary>
		public static void Key(KeyCode key)
		{
			_frameInput.Enqueue(delegate { Input.keyDown = key; });
			_frameInput.Enqueue(delegate { Input.keyUp = key; });
			Step(2);
		}

		/// <summary>Types into the selected UIInput.</summary>
		public static void Type(string text)
		{
			foreach (GameObject go in _objects.ToArray()) {
				UIInput input = go.GetComponent(typeof(UIInput)) as UIInput;
				if (input != null && input.selected && go.activeInHierarchy)
					input.text = text;
			}
		}

		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
				if (Live(b))
					Call(b, "OnApplicationPause", pause);
		}

		// ---- console ----

		public static void Run(TextReader input, TextWriter output)
		{
			Out = output;
			string line;
			while ((line = input.ReadLine()) != null) {
				string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
					continue;
				string command = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
				if (command == "quit")
					break;
				Command(command, rest);
				output.Flush();
			}
		}

		static void Command(string command, string rest)
		{
			if (command == "frames") {
				Step(int.Parse(rest));
			} else if (command == "wait") {
				Stopwatch clock = Stopwatch.StartNew();
				double seconds = double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
				for (int frame = 1; clock.Elapsed.TotalSeconds < seconds; frame++) {
					Step();
					int ahead = (int)(frame * 1000.0 / 60 - clock.Elapsed.TotalMilliseconds);
					if (ahead > 0)
						Thread.Sleep(ahead);
				}
			} else if (command == "tap" || command == "swipe") {
				string[] args = rest.Split(' ');
				string path = command == "swipe" ? rest.Substring(0, rest.LastIndexOf(' ')) : rest;
				GameObject target = Find(path);
				if (target == null)
					Say("no such object: " + path);
				else if (command == "tap")
					Tap(target);
				else
					Swipe(target, args[args.Length - 1]);
			} else if (command == "type") {
				Type(rest);
			} else if (command == "key") {
				Key(KeyCode.Escape);
			} else if (command == "pause" || command == "resume") {
				ApplicationPause(command == "pause");
			} else if (command == "show") {
				if (rest == "") {
					foreach (GameObject go in _objects.ToArray())
						if (go.transform.parent == null)
							Show(go, 0);
				} else if (Find(rest) == null) {
					Say("no such object: " + rest);
				} else {
					Show(Find(rest), 0);
				}
			} else {
				Say("unknown command: " + command);
			}
		}

		static void Show(GameObject go, int depth)
		{
			// No renderer draws an inactive object or one scaled to nothing, nor what lies under it.
			if (!go.activeInHierarchy || go.transform.lossyScale.x == 0 || go.transform.lossyScale.y == 0)
				return;
			Vector3 p = UIPosition(go);
			UIWidget widget = go.GetComponent(typeof(UIWidget)) as UIWidget;
			if (Math.Abs(p.x) <= Screen.width / 2 + 40 && Math.Abs(p.y) <= Screen.height / 2 + 40 && (widget == null || widget.alpha != 0)) {
				string what = "";
				UILabel label = go.GetComponent(typeof(UILabel)) as UILabel;
				UISprite sprite = go.GetComponent(typeof(UISprite)) as UISprite;
				if (label != null)
					what = " \"" + label.text + "\"";
				else if (sprite != null)
					what = " [" + sprite.spriteName + "]";
				Say(new string(' ', depth * 2) + "#" + go.GetInstanceID() + " " + go.name + " (" + Math.Round(p.x) + "," + Math.Round(p.y) + ")" + what);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Show(child.gameObject, depth + 1);
		}
	}
}
