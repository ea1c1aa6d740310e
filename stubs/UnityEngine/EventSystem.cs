// Engine stand-in: the event system and pointer handlers. The host points at a UI object by its
// path; the pointer stays over it until the next pointer action.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle
		}

		public PointerEventData(EventSystem eventSystem)
		{
		}

		public InputButton button { get; set; }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		BeginDrag = 13,
		EndDrag = 14
	}

	/// <summary>
	/// Sends the pointer and drag events it receives to the callbacks of its entries.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[System.Serializable]
		public class TriggerEvent : Events.UnityEvent<BaseEventData>
		{
		}

		[System.Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.Where(e => e.eventID == id).ToList())
				entry.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		internal static GameObject hovered;
		internal static GameObject pressed;
		internal static GameObject pendingTarget;
		internal static bool? pendingPress;
		static bool dragging;
		static Vector3 pressPosition;

		public static EventSystem current
		{
			get { return systems.FirstOrDefault(); }
		}

		protected override void OnEnable()
		{
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
		}

		public bool IsPointerOverGameObject()
		{
			return hovered != null && Reachable(hovered);
		}

		/// <summary>
		/// Whether a pointer event can reach go: active, under no CanvasGroup that lets rays pass.
		/// </summary>
		internal static bool Reachable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy || current == null || !current.isActiveAndEnabled)
				return false;
			return CanvasGroup.AllowAll(go.transform, group => group.blocksRaycasts);
		}

		/// <summary>
		/// What the pointer hits when aimed at target (or at no UI object): the target, unless a
		/// stretched raycast graphic drawn later covers it. Draw order is the canvas sorting order,
		/// then hierarchy order.
		/// </summary>
		internal static GameObject HitTest(GameObject target)
		{
			List<GameObject> order = Runtime.AllObjects().ToList();
			// Only full-stretch raycast graphics cover the target here; Unity hits any raycast
			// graphic whose rectangle holds the pointer.
			var candidates = order.Where(go => go != target && Reachable(go) && IsStretched(go)
				&& go.GetComponents<UI.Graphic>().Any(g => g.enabled && g.raycastTarget)).ToList();
			if (Reachable(target))
				candidates.Add(target);
			return candidates.OrderBy(SortingOrder).ThenBy(go => order.IndexOf(go)).LastOrDefault();
		}

		static bool IsStretched(GameObject go)
		{
			var rect = go.transform as RectTransform;
			return rect != null && rect.anchorMin.x == 0 && rect.anchorMin.y == 0 && rect.anchorMax.x == 1 && rect.anchorMax.y == 1;
		}

		static int SortingOrder(GameObject go)
		{
			Canvas canvas = Chain(go).Select(g => g.GetComponent<Canvas>()).LastOrDefault(c => c != null && c.enabled);
			return canvas == null ? 0 : canvas.sortingOrder;
		}

		static List<GameObject> Chain(GameObject go)
		{
			var chain = new List<GameObject>();
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
				chain.Add(t.gameObject);
			return chain;
		}

		static GameObject HandlerOf<T>(GameObject go)
		{
			return Chain(go).FirstOrDefault(g => g.GetComponents<T>().Length > 0);
		}

		static void Send<T>(GameObject go, System.Action<T, PointerEventData> call)
		{
			if (go == null)
				return;
			var data = new PointerEventData(current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition };
			foreach (T handler in go.GetComponents<T>())
			{
				if (((Behaviour)(object)handler).isActiveAndEnabled)
				{
					try
					{
						call(handler, data);
					}
					catch (System.Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}

		/// <summary>
		/// The hit under the pointer is found again every frame, so an object that turns off and
		/// on again under it gets its exit and a new enter, as a raycast would give.
		/// </summary>
		internal static void DispatchPointer()
		{
			GameObject target = HitTest(pendingTarget);
			List<GameObject> before = Chain(hovered), after = Chain(target);
			foreach (GameObject g in before.Where(g => !after.Contains(g)))
				Send<IPointerExitHandler>(g, (h, d) => h.OnPointerExit(d));
			hovered = target;
			foreach (GameObject g in after.Where(g => !before.Contains(g)).Reverse())
				Send<IPointerEnterHandler>(g, (h, d) => h.OnPointerEnter(d));
			if (pendingPress == true)
			{
				pressed = Reachable(hovered) ? HandlerOf<IPointerDownHandler>(hovered) ?? HandlerOf<IPointerClickHandler>(hovered) : null;
				pressPosition = Input.mousePosition;
				Send<IPointerDownHandler>(pressed, (h, d) => h.OnPointerDown(d));
			}
			else if (pendingPress == null && pressed != null && Input.mousePosition != pressPosition)
			{
				// A pointer that moves while pressed drags what it pressed.
				pressPosition = Input.mousePosition;
				// Any movement while pressed starts a drag here; Unity first waits for the
				// EventSystem's drag threshold.
				if (!dragging)
					Send<IBeginDragHandler>(pressed, (h, d) => h.OnBeginDrag(d));
				dragging = true;
				// Drag events go to the pressed object here; Unity sends them to the nearest drag
				// handler above the pressed point.
				Send<IDragHandler>(pressed, (h, d) => h.OnDrag(d));
			}
			else if (pendingPress == false)
			{
				GameObject wasPressed = pressed;
				pressed = null;
				Send<IPointerUpHandler>(wasPressed, (h, d) => h.OnPointerUp(d));
				if (dragging)
				{
					dragging = false;
					Send<IEndDragHandler>(wasPressed, (h, d) => h.OnEndDrag(d));
					// Any drag cancels the click here; Unity cancels it only if the drag went to
					// another object than the press.
					wasPressed = null;
				}
				GameObject click = Reachable(hovered) ? HandlerOf<IPointerClickHandler>(hovered) : null;
				if (click != null && wasPressed != null && (click == wasPressed || Chain(hovered).Contains(wasPressed)))
					Send<IPointerClickHandler>(click, (h, d) => h.OnPointerClick(d));
			}
			pendingPress = null;
		}
	}
}
