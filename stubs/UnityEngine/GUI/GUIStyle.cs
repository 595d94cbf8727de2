// Stand-in of the Unity engine: IMGUI styles, skins and the enums they use.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[Serializable]
	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
	}

	[Serializable]
	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
	}
}
