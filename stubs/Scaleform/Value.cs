// Stand-in for Scaleform GFx's Unity integration: Scaleform.GFx.Value, a handle on an ActionScript
// value of a movie (a number, a string, a bool, or a display object such as a movie clip).
//
// The SWFs are art and are not here, so the stand-in keeps the display tree in memory: a Value is a
// handle on a node, and several handles may share one node (the Value(Value) constructor, used by
// Clip_TowerBuildMenu, shares it). A clip node stores its members, elements, x/y/z, rotation, scale,
// visible, current frame and text, and everything set is read back.
//
// GetMember rule. The SWF's display list is not here, yet the screens reach their clips by the
// instance names the SWF holds (GetMember("LT").GetMember("LT_UI")...), so a clip makes a missing
// member on first GetMember, as a child clip, and returns the same one afterwards. The one place
// that needs null for a missing member is a walk along a numbered run until it ends
// (Clip_InvenCardBasePlate.SetSlotPointClip: slotpoint1, slotpoint2, ... until null). So a name that
// ends in a number N ("slotpoint10", "element25", "textScene01") is made only while N is at most
// NumberedRunLength, 25, the longest run the callers index (UI_Scene_Leaderboard rows element1..25;
// the equip slots slotpoint1..9 of CardConsts.MAX_CARDSLOT lie within it). Past that the SWF has no
// such child and GetMember returns null, unless the member was set or attached. A primitive value has
// no members (null). The ActionScript properties x, y, z, rotation, visible, currentFrame, text and
// parent are read from the node itself; "parent" is null for a clip the SWF handed over whole.
//
// Output: SetText (when the text changes), GotoAndPlay, GotoAndStop (when the frame or play state
// changes), Invoke, CallAS3, AttachMovie and RemoveMovieAS3 each print one line (SFManager.Log).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Scaleform;

namespace Scaleform.GFx
{
	public class Value
	{
		public enum ValueType
		{
			VT_Undefined,
			VT_Null,
			VT_Boolean,
			VT_Int,
			VT_UInt,
			VT_Number,
			VT_String,
			VT_Object,
			VT_Array,
			VT_DisplayObject
		}

		public const int NumberedRunLength = 25;

		sealed class Node
		{
			public ValueType type;
			public object data;
			public string name;
			public Node parent;
			public long movieId;
			public Dictionary<string, Node> members;
			public List<Node> elements;
			public double x, y, z, rotation, xScale = 100, yScale = 100;
			public bool visible = true, playing = true;
			public int frame = 1;
			public string text = string.Empty;
			public Value handle;

			public Node(ValueType type, object data, long movieId)
			{
				this.type = type;
				this.data = data;
				this.movieId = movieId;
			}

			public bool IsObject { get { return type >= ValueType.VT_Object; } }
		}

		Node node;

		public Value()
		{
			node = new Node(ValueType.VT_Undefined, null, 0);
		}

		public Value(Value v)
		{
			node = v == null ? new Node(ValueType.VT_Undefined, null, 0) : v.node;
		}

		public Value(int v, long movieId) { node = new Node(ValueType.VT_Int, v, movieId); }
		public Value(uint v, long movieId) { node = new Node(ValueType.VT_UInt, v, movieId); }
		public Value(double v, long movieId) { node = new Node(ValueType.VT_Number, v, movieId); }
		public Value(bool v, long movieId) { node = new Node(ValueType.VT_Boolean, v, movieId); }
		public Value(string v, long movieId) { node = v == null ? new Node(ValueType.VT_Null, null, movieId) : new Node(ValueType.VT_String, v, movieId); }

		Value(Node n)
		{
			node = n;
		}

		/// <summary>A fresh clip of a movie, as the SWF hands one to a registration callback.</summary>
		internal static Value NewClip(string name, long movieId)
		{
			Node n = new Node(ValueType.VT_DisplayObject, null, movieId);
			n.name = name;
			return Handle(n);
		}

		static Value Handle(Node n)
		{
			if (n == null)
				return null;
			if (n.handle == null)
				n.handle = new Value(n);
			return n.handle;
		}

		public new ValueType GetType()
		{
			return node.type;
		}

		public long MovieId
		{
			get { return node.movieId; }
			set { node.movieId = value; }
		}

		// ---- members ----

		public Value GetMember(string name)
		{
			Node n = node;
			switch (name)
			{
				case "x": return new Value(n.x, n.movieId);
				case "y": return new Value(n.y, n.movieId);
				case "z": return new Value(n.z, n.movieId);
				case "rotation": return new Value(n.rotation, n.movieId);
				case "visible": return new Value(n.visible, n.movieId);
				case "currentFrame": return new Value(n.frame, n.movieId);
				case "text": return new Value(n.text, n.movieId);
				case "parent": return Handle(n.parent);
			}
			if (!n.IsObject)
				return null;
			Node child;
			if (n.members != null && n.members.TryGetValue(name, out child))
				return Handle(child);
			if (!InSwf(name))
				return null;
			child = new Node(ValueType.VT_DisplayObject, null, n.movieId);
			Adopt(name, child);
			return Handle(child);
		}

		public Value GetMember(string name, ref Value dest)
		{
			dest = GetMember(name);
			return dest;
		}

		/// <summary>The int is taken as SpawnArrow_SF passes it and has no effect here.</summary>
		public Value GetMember(string name, ref Value dest, int flags)
		{
			return GetMember(name, ref dest);
		}

		static bool InSwf(string name)
		{
			int i = name.Length;
			while (i > 0 && char.IsDigit(name[i - 1]))
				i--;
			if (i == name.Length)
				return true;
			long n;
			return long.TryParse(name.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out n) && n <= NumberedRunLength;
		}

		void Adopt(string name, Node child)
		{
			if (node.members == null)
				node.members = new Dictionary<string, Node>();
			Node old;
			if (node.members.TryGetValue(name, out old) && old.parent == node)
				old.parent = null;
			child.name = name;
			child.parent = node;
			node.members[name] = child;
		}

		public bool SetMember(string name, bool v) { return Set(name, new Value(v, node.movieId)); }
		public bool SetMember(string name, double v) { return Set(name, new Value(v, node.movieId)); }
		public bool SetMember(string name, float v) { return Set(name, new Value((double)v, node.movieId)); }
		public bool SetMember(string name, int v) { return Set(name, new Value(v, node.movieId)); }
		public bool SetMember(string name, string v) { return Set(name, new Value(v, node.movieId)); }

		/// <summary>tmp is the caller's spare Value; it is handed back holding the number written.</summary>
		public bool SetMember(string name, double v, ref Value tmp)
		{
			tmp = new Value(v, node.movieId);
			return Set(name, tmp);
		}

		public bool SetMember(string name, float v, ref Value tmp)
		{
			return SetMember(name, (double)v, ref tmp);
		}

		bool Set(string name, Value v)
		{
			Node n = node;
			switch (name)
			{
				case "x": n.x = v.GetNumber(); return true;
				case "y": n.y = v.GetNumber(); return true;
				case "z": n.z = v.GetNumber(); return true;
				case "rotation": n.rotation = v.GetNumber(); return true;
				case "visible": n.visible = v.GetBool(); return true;
				case "text": SetText(v.GetString()); return true;
			}
			if (!n.IsObject)
				return false;
			Adopt(name, v.Copy());
			return true;
		}

		/// <summary>A primitive is copied; an object is shared, as ActionScript references are.</summary>
		Node Copy()
		{
			if (node.IsObject)
				return node;
			return new Node(node.type, node.data, node.movieId);
		}

		// ---- elements ----

		public bool SetElement(uint index, Value v)
		{
			if (node.elements == null)
				node.elements = new List<Node>();
			while (node.elements.Count <= index)
				node.elements.Add(new Node(ValueType.VT_Undefined, null, node.movieId));
			node.elements[(int)index] = v == null ? new Node(ValueType.VT_Null, null, node.movieId) : v.Copy();
			return true;
		}

		public bool ClearElements()
		{
			if (node.elements != null)
				node.elements.Clear();
			return true;
		}

		// ---- primitive reads ----

		public double GetNumber()
		{
			object d = node.data;
			if (d is double || d is int || d is uint)
				return Convert.ToDouble(d, CultureInfo.InvariantCulture);
			if (d is bool)
				return (bool)d ? 1 : 0;
			double r;
			if (d is string && double.TryParse((string)d, NumberStyles.Float, CultureInfo.InvariantCulture, out r))
				return r;
			return 0;
		}

		public int GetInt()
		{
			return (int)GetNumber();
		}

		public bool GetBool()
		{
			object d = node.data;
			if (d is bool)
				return (bool)d;
			if (d is string)
				return ((string)d).Length > 0;
			return GetNumber() != 0 || node.IsObject;
		}

		public string GetString()
		{
			object d = node.data;
			if (d is bool)
				return (bool)d ? "true" : "false";
			return d == null ? null : Convert.ToString(d, CultureInfo.InvariantCulture);
		}

		// ---- display ----

		public bool SetText(string text)
		{
			text = text ?? string.Empty;
			if (text != node.text)
				SFManager.Log(Describe() + " text = \"" + text + "\"");
			node.text = text;
			return true;
		}

		public bool visible
		{
			get { return node.visible; }
			set { node.visible = value; }
		}

		public UnityEngine.Vector2 position
		{
			get { return new UnityEngine.Vector2((float)node.x, (float)node.y); }
			set { node.x = value.x; node.y = value.y; }
		}

		/// <summary>Percent, as SFDisplayInfo.XScale/YScale: 1000 stretches, 0.1 shrinks out of sight.</summary>
		public float scale
		{
			set { node.xScale = value; node.yScale = value; }
		}

		public float rotation
		{
			set { node.rotation = value; }
		}

		public SFDisplayInfo GetDisplayInfo()
		{
			return new SFDisplayInfo(node.x, node.y, node.xScale, node.yScale, node.visible);
		}

		public bool SetDisplayInfo(SFDisplayInfo info)
		{
			if (info.setX) node.x = info.X;
			if (info.setY) node.y = info.Y;
			if (info.setXScale) node.xScale = info.XScale;
			if (info.setYScale) node.yScale = info.YScale;
			if (info.setVisible) node.visible = info.Visible;
			return true;
		}

		public int CurrentFrame
		{
			get { return node.frame; }
		}

		public bool GotoAndPlay(int frame)
		{
			node.frame = frame;
			node.playing = true;
			SFManager.Log(Describe() + " GotoAndPlay(" + frame + ")");
			return true;
		}

		public bool GotoAndStop(int frame)
		{
			if (frame != node.frame || node.playing)
				SFManager.Log(Describe() + " GotoAndStop(" + frame + ")");
			node.frame = frame;
			node.playing = false;
			return true;
		}

		// ---- display list ----

		/// <summary>Adds a new clip of the library symbol under this one; dest becomes it.</summary>
		public bool AttachMovie(ref Value dest, string symbol, string instanceName, int depth)
		{
			Node child = new Node(ValueType.VT_DisplayObject, symbol, node.movieId);
			Adopt(instanceName, child);
			dest = Handle(child);
			SFManager.Log(Describe() + " AttachMovie " + symbol + " as " + instanceName + " (depth " + depth + ")");
			return true;
		}

		/// <summary>Takes the clip off the display list: it leaves its parent's members.</summary>
		public bool RemoveMovieAS3(Value clip)
		{
			Node c = clip.node, p = c.parent;
			if (p == null)
				return false;
			SFManager.Log(clip.Describe() + " removed");
			if (p.members != null && p.members.ContainsKey(c.name) && p.members[c.name] == c)
				p.members.Remove(c.name);
			c.parent = null;
			return true;
		}

		// ---- calls into ActionScript: recorded ----

		public bool Invoke(string name, Value[] args, ref Value result)
		{
			SFManager.Log(Describe() + " Invoke " + name + "(" + Join(args) + ")");
			result = new Value();
			return true;
		}

		public void CallAS3(string name, params object[] args)
		{
			SFManager.Log(Describe() + " CallAS3 " + name + "(" + Join(args) + ")");
		}

		// ---- output ----

		internal string Describe()
		{
			StringBuilder path = new StringBuilder();
			for (Node n = node; n != null; n = n.parent)
				path.Insert(0, n == node ? (n.name ?? "?") : (n.name ?? "?") + ".");
			return SFManager.MovieLabel(node.movieId) + " " + path;
		}

		public override string ToString()
		{
			return node.IsObject ? Describe() : node.type == ValueType.VT_String ? "\"" + node.data + "\"" : GetString() ?? node.type.ToString();
		}

		static string Join(System.Collections.IEnumerable args)
		{
			if (args == null)
				return string.Empty;
			StringBuilder s = new StringBuilder();
			foreach (object a in args)
			{
				if (s.Length > 0)
					s.Append(", ");
				System.Collections.IEnumerable list = a is string ? null : a as System.Collections.IEnumerable;
				s.Append(list != null ? "[" + Join(list) + "]" : Convert.ToString(a, CultureInfo.InvariantCulture));
			}
			return s.ToString();
		}
	}
}
