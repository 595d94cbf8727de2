// Stand-in of the Unity engine: IMGUI (GUI), answering from the host's queued clicks and recording drawn texts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		static GUISkin s_DefaultSkin;

		public static bool enabled { get; set; } = true;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static GUISkin skin
		{
			get
			{
				if (s_Skin != null) return s_Skin;
				if (s_DefaultSkin == null) s_DefaultSkin = new GUISkin();
				return s_DefaultSkin;
			}
			set { s_Skin = value; }
		}

		public static void Label(Rect position, string text) { GUIHost.Draw(text); }
		public static void Label(Rect position, string text, GUIStyle style) { GUIHost.Draw(text); }
		public static void Label(Rect position, Texture image) { }

		public static void Box(Rect position, string text) { GUIHost.Draw(text); }
		public static void Box(Rect position, string text, GUIStyle style) { GUIHost.Draw(text); }
		public static void Box(Rect position, Texture image) { }

		public static bool Button(Rect position, string text)
		{
			GUIHost.Draw(text);
			return GUIHost.TakeClick(text) && enabled;
		}

		// Answers while the button is held; here each queued click of the host answers one call, as Button.
		public static bool RepeatButton(Rect position, string text) { return Button(position, text); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			GUIHost.Draw(text);
			return GUIHost.TakeClick(text) && enabled ? !value : value;
		}

		// Shows the text; returns what the host typed into it (GUIHost.Type), else the text unchanged.
		public static string TextField(Rect position, string text)
		{
			GUIHost.Draw(text);
			return enabled ? GUIHost.TakeTyped(text) : text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			foreach (string t in texts) GUIHost.Draw(t);
			for (int i = 0; i < texts.Length; i++)
				if (GUIHost.TakeClick(texts[i])) return enabled ? i : selected;
			return selected;
		}

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			GUIHost.Draw(text);
			if (func != null) func(id);
			return clientRect;
		}

		public static void DragWindow() { }
	}

	/// <summary>The host's side of IMGUI: what was drawn this frame, and clicks to answer.</summary>
	public static class GUIHost
	{
		static readonly List<string> s_Clicks = new List<string>();
		static string s_Typed;

		/// <summary>Texts drawn since the frame began (empty texts are left out).</summary>
		public static List<string> Texts { get; } = new List<string>();

		/// <summary>Called by the player loop before OnGUI: clears Texts and restores a Repaint event.</summary>
		public static void BeginFrame()
		{
			Texts.Clear();
			Event.current = new Event { type = EventType.Repaint };
		}

		/// <summary>Queues a click: the next button, toggle or grid cell drawn with this text takes it, and answers it if enabled
		/// (a disabled one drops it, as in Unity).</summary>
		public static void Click(string text) { s_Clicks.Add(text ?? ""); }

		/// <summary>Queues typing: the next enabled text field drawn takes this text as its content.</summary>
		public static void Type(string text) { s_Typed = text ?? ""; }

		/// <summary>Forgets drawn texts, queued clicks and typing, the skin and GUI state.</summary>
		public static void Reset()
		{
			s_Clicks.Clear();
			s_Typed = null;
			BeginGUI();
			BeginFrame();
		}

		/// <summary>Called by the player loop before each script's OnGUI: as in Unity, the skin, enabled and matrix start afresh.</summary>
		internal static void BeginGUI()
		{
			GUI.skin = null;
			GUI.enabled = true;
			GUI.matrix = Matrix4x4.identity;
		}

		internal static void Draw(string text)
		{
			if (!string.IsNullOrEmpty(text)) Texts.Add(text);
		}

		internal static string TakeTyped(string text)
		{
			if (s_Typed == null) return text;
			text = s_Typed;
			s_Typed = null;
			return text;
		}

		internal static bool TakeClick(string text)
		{
			int i = s_Clicks.IndexOf(text ?? "");
			if (i < 0) return false;
			s_Clicks.RemoveAt(i);
			return true;
		}
	}
}
