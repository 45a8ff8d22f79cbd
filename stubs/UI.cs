// Stand-in for Unity's UI and event packages (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the members the game's scripts call, kept as state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	/// <summary>fillAmount is kept within 0..1.</summary>
	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	/// <summary>The host clicks it through Player.Click.</summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>The last one to wake is current.</summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void Awake() { current = this; }
	}
}
