// Stand-in of the Unity engine: the IMGUI event (one Repaint pass per frame).
using System;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public sealed class Event
	{
		public static Event current { get; set; } = new Event();

		public EventType type { get; set; } = EventType.Repaint;
	}
}
