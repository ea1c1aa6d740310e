// Engine stand-in: the uGUI components the scripts use. Nothing is drawn; the host's screen
// print lists what is showing.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// In this stub the parent walk runs all the way to the root, because CanvasGroup here has no
	/// ignoreParentGroups; in Unity a group with that flag set stops the walk.
	/// </summary>
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Whether every enabled group over t allows it.
		/// </summary>
		internal static bool AllowAll(Transform t, Func<CanvasGroup, bool> allows)
		{
			for (; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !allows(group))
						return false;
				}
			}
			return true;
		}
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;

		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		public bool raycastTarget = true;

		public static Material defaultGraphicMaterial
		{
			get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material((Shader)null) { name = "Default UI Material" }); }
		}

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set { m_OverrideSprite = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = string.Empty;
		public int fontSize = 14;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		/// <summary>
		/// Half the font size for each narrow character and the whole size for each wide one.
		/// </summary>
		public virtual float preferredWidth
		{
			get { return m_Text.Sum(c => c >= 0x2E80 ? 1f : 0.5f) * fontSize; }
		}
	}

	public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Image image
		{
			// Falls back to any Image on the same object when the target graphic is not an Image;
			// Unity's image property returns only the target graphic cast to Image.
			get { return (m_TargetGraphic as Image) ?? GetComponent<Image>(); }
			set { m_TargetGraphic = value; }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable && CanvasGroup.AllowAll(transform, group => group.interactable);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// The pointer button in eventData is ignored here; Unity's Button invokes onClick only
			// for a left-button click.
			if (IsActive() && IsInteractable())
				m_OnClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[SerializeField] protected Text m_TextComponent;
		[SerializeField] string m_Text = string.Empty;
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[NonSerialized] internal bool focused;

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
		}

		public bool isFocused
		{
			get { return focused; }
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? string.Empty;
				if (m_Text == value)
					return;
				m_Text = value;
				if (m_TextComponent != null)
					m_TextComponent.text = value;
				m_OnValueChanged.Invoke(value);
			}
		}

		public virtual float preferredWidth
		{
			get { return m_Text.Sum(c => c >= 0x2E80 ? 1f : 0.5f) * (m_TextComponent != null ? m_TextComponent.fontSize : 14); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}
	}
}
