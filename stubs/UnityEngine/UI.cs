// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): the state of images, texts,
// buttons and toggles. There is no renderer, so a cross-fade takes its end value at once.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			color.a = alpha;
		}

		/// <summary>
		/// useAlpha is ignored and the color field itself is overwritten. Unity fades the
		/// CanvasRenderer's colour and leaves this field as it was.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = targetColor;
		}
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Filled }

		public Sprite sprite;
		public Type type;
		public float fillAmount = 1F;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public Image image
		{
			get { return GetComponent<Image>(); }
		}
	}
}
