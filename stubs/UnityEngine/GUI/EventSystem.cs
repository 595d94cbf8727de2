// Stand-in of the Unity engine: the uGUI event system (selection only).
using System;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		/// <summary>The event system set last, else the first one found in the scene.</summary>
		public static EventSystem current
		{
			get
			{
				if (s_Current == null) s_Current = FindObjectOfType<EventSystem>();
				return s_Current;
			}
			set { s_Current = value; }
		}

		public GameObject firstSelectedGameObject { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}
