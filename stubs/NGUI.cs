// Small working replacement of the NGUI UI library: only the members the game calls.
using UnityEngine;

/// <summary>Base of widgets and panels; holds the left/right anchors the HUD swaps.</summary>
public class UIRect : MonoBehaviour
{
	public class AnchorPoint { }

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	/// <summary>The widget's alpha is its color's alpha.</summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
}

/// <summary>
/// Common base of the tweens. Like NGUI, a tween runs while it is enabled: each Update moves its
/// factor by Time.deltaTime / duration in the current direction (forward to 1, backward to 0) and
/// applies the value. So a tween added with AddComponent (enabled) plays forward at once; a host
/// that wires a tween which should wait for Play sets enabled = false, as a scene would.
/// Play(forward) sets the direction and enables it; it continues from the current factor.
/// When a play ends the tween disables itself and sends callWhenFinished to eventReceiver.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float direction = 1f;

	/// <summary>1 while playing forward, -1 while playing backward.</summary>
	public float playDirection { get { return direction; } }

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor += direction * step;
		bool done = false;
		if (factor >= 1f) { factor = 1f; done = direction > 0f; }
		if (factor <= 0f) { factor = 0f; done = direction < 0f; }
		OnUpdate(factor);
		if (done)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished);
		}
	}

	protected abstract void OnUpdate(float f);
}

/// <summary>Sets the alpha of the UIWidget or UIPanel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		float a = from + (to - from) * f;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}

/// <summary>Sets transform.localScale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = from + (to - from) * f;
	}
}

/// <summary>Sets transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}
}

/// <summary>Plays audioClip (or the AudioSource's own clip) on the object's AudioSource, if it has one.</summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	public void Play()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) return;
		if (audioClip != null) source.PlayOneShot(audioClip);
		else source.Play();
	}
}

/// <summary>Parent of the grid's cells (layout is not computed: nothing is drawn).</summary>
public class UIGrid : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();
	public OnFinished onFinished;
	public GameObject centeredObject;

	/// <summary>Centres a child, as the end of a drag would: sets centeredObject, calls onFinished.</summary>
	public void CenterOn(Transform child)
	{
		centeredObject = child != null ? child.gameObject : null;
		if (onFinished != null) onFinished();
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
