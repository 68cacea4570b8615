/*
 * Base MonoBehaviour for UI views that scales layout by a screen-to-reference ratio fixed in Awake
 * and wraps Transform, RectTransform, CanvasGroup and Image access in get/set helpers. Edge
 * getters and setters combine the world position with the rect's offsets times Ratio, so setting
 * an edge moves the pivot to wherever that edge lands on the requested value. Moves, scales and
 * rotations either start UITweener components or run ValueAnimator coroutines, which interpolate a
 * Vector3 step by step and push each value through a callback. Hierarchy helpers, delayed
 * callbacks and loading a sprite from a URL sit alongside.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseViewController : MonoBehaviour
{
	public delegate void Function();

	/// <summary>
	/// Steps a Vector3 from a start to an end value in fixed time slices and hands each eased value
	/// to a callback; starting a new run on the same instance cuts the previous one short.
	/// </summary>
	public class ValueAnimator
	{
		/// <summary>
		/// Arguments are current frame, start value, total change and frame count, in the order
		/// getFloat passes them.
		/// </summary>
		public delegate float Ease(int a, float b, float c, int d);

		public delegate void Update(Vector3 value);

		public static ValueAnimator instance = null;

		/// <summary>
		/// Run counter: each getFloat call bumps it, and a running coroutine compares it with the
		/// value it captured to learn whether a newer run has started.
		/// </summary>
		private long key;

		private float stick;

		private int fps = 32;

		public ValueAnimator()
		{
			init();
		}

		public ValueAnimator(int fps)
		{
			this.fps = fps;
			init();
		}

		public static ValueAnimator getInstance()
		{
			if (instance == null)
			{
				instance = new ValueAnimator();
			}
			return instance;
		}

		private void init()
		{
			key = long.MinValue;
			stick = 1f / fps;
		}

		/// <summary>
		/// Runs frames+1 steps, frame 0 to frames inclusive, so with LINEAR the last step lands
		/// exactly on end. Example: duration 0.5 at 32 fps gives 16 frames and 17 updates spaced
		/// 1/32 s apart. A duration shorter than one frame truncates to 0 frames and is raised to 1
		/// so the ease never divides by zero.
		/// </summary>
		public IEnumerator getFloat(Vector3 start, Vector3 end, float duration, Ease ease, Update update)
		{
			key++;
			long _lock = key;
			int frames = (int)(duration * fps);
			if (frames == 0)
			{
				frames = 1;
			}
			Vector3 value = default(Vector3);
			for (int frame = 0; frame <= frames; frame++)
			{
				// A newer run on this animator changed key, so this one applies its own end value
				// and stops.
				if (key != _lock)
				{
					update(end);
					break;
				}
				value.x = ease(frame, start.x, end.x - start.x, frames);
				value.y = ease(frame, start.y, end.y - start.y, frames);
				value.z = ease(frame, start.z, end.z - start.z, frames);
				update(value);
				yield return new WaitForSeconds(stick);
			}
		}

		/// <summary>
		/// Change times the fraction a/d, plus start: a=8, b=0, c=10, d=16 gives 5.
		/// </summary>
		public static float LINEAR(int a, float b, float c, int d)
		{
			return c * a / d + b;
		}
	}

	/// <summary>
	/// Factor from the 1280×720 reference layout to the real screen, set once in Awake.
	/// </summary>
	protected float Ratio = 1f;

	protected int Resolution_X = 1280;

	protected int Resolution_Y = 720;

	/// <summary>
	/// Weight between matching width and height: 0 uses only the width ratio, 1 only the height
	/// ratio. Changes after Awake do not alter Ratio.
	/// </summary>
	protected float Match;

	protected int ScreenWidth;

	protected int ScreenHeight;

	private ValueAnimator positionAnmator;

	/// <summary>
	/// Separate from positionAnmator so a fade and a move have their own keys and do not cancel
	/// each other.
	/// </summary>
	private ValueAnimator alphaAnimator;

	/// <summary>
	/// Screen size is sampled only here, so Ratio and the screen getters keep their Awake values if
	/// the screen changes later.
	/// </summary>
	protected virtual void Awake()
	{
		ScreenWidth = Screen.width;
		ScreenHeight = Screen.height;
		Ratio = getRatio();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public int getScreenWidth()
	{
		return ScreenWidth;
	}

	public int getScreenHeight()
	{
		return ScreenHeight;
	}

	/// <summary>
	/// Blends width/1280 and height/720 by Match. Example: 1920×1080 with Match 0 gives 1.5;
	/// 1280×1024 with Match 0.5 gives 0.5·1 + 0.5·1.422 ≈ 1.21.
	/// </summary>
	public float getRatio()
	{
		return (float)getScreenWidth() / (float)Resolution_X * (1f - Match) + (float)getScreenHeight() / (float)Resolution_Y * Match;
	}

	public Vector3 getRealPosition(Vector3 position)
	{
		position.x *= Ratio;
		position.y *= Ratio;
		return position;
	}

	public Vector3 getRealPosition(float x, float y, float z)
	{
		return getRealPosition(new Vector3(x, y, z));
	}

	public float getWidthRect()
	{
		return GetComponent<RectTransform>().rect.width * Ratio;
	}

	public float getHeightRect()
	{
		return GetComponent<RectTransform>().rect.height * Ratio;
	}

	public void setSizeRect(float width, float height)
	{
		GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	}

	/// <summary>
	/// rect.x is the left edge's offset from the pivot, so left = pivot x + offset × Ratio.
	/// Example: width 200, centered pivot gives rect.x −100; at x 500 and Ratio 1.5 the left edge
	/// is 350, and getRightRect returns 350 + 300 = 650.
	/// </summary>
	public float getLeftRect()
	{
		return getPosition().x + GetComponent<RectTransform>().rect.x * Ratio;
	}

	public float getBotRect()
	{
		return getPosition().y + GetComponent<RectTransform>().rect.y * Ratio;
	}

	public float getRightRect()
	{
		return getLeftRect() + getWidthRect();
	}

	public float getTopRect()
	{
		return getBotRect() + getHeightRect();
	}

	public float getCenterRect()
	{
		return getLeftRect() + getWidthRect() / 2f;
	}

	public float getMidRect()
	{
		return getBotRect() + getHeightRect() / 2f;
	}

	/// <summary>
	/// Inverse of getLeftRect: places the pivot so the left edge lands on the value; y and z are
	/// kept.
	/// </summary>
	public void setLeftRect(float left)
	{
		Vector3 position = getPosition();
		position.x = left - GetComponent<RectTransform>().rect.x * Ratio;
		setPosition(position);
	}

	public void setBotRect(float bot)
	{
		Vector3 position = getPosition();
		position.y = bot - GetComponent<RectTransform>().rect.y * Ratio;
		setPosition(position);
	}

	/// <summary>
	/// The right, top, center and mid setters reduce to setLeftRect or setBotRect by subtracting
	/// the scaled width or height, or half of it.
	/// </summary>
	public void setRightRect(float right)
	{
		setLeftRect(right - getWidthRect());
	}

	public void setTopRect(float top)
	{
		setBotRect(top - getHeightRect());
	}

	public void setCenterRect(float center)
	{
		setLeftRect(center - getWidthRect() / 2f);
	}

	public void setMidRect(float mid)
	{
		setBotRect(mid - getHeightRect() / 2f);
	}

	/// <summary>
	/// World position; the setters and the ValueAnimator moves all write through setPosition.
	/// </summary>
	public Vector3 getPosition()
	{
		return base.transform.position;
	}

	public void setPosition(Vector3 position)
	{
		base.transform.position = position;
	}

	public void setPosition(float x, float y, float z)
	{
		setPosition(new Vector3(x, y, z));
	}

	public void setPositionX(float x)
	{
		Vector3 position = getPosition();
		position.x = x;
		setPosition(position);
	}

	public void setPositionY(float y)
	{
		Vector3 position = getPosition();
		position.y = y;
		setPosition(position);
	}

	public void setPositionZ(float z)
	{
		Vector3 position = getPosition();
		position.z = z;
		setPosition(position);
	}

	public Vector3 getScale()
	{
		return base.transform.localScale;
	}

	public void setScale(Vector3 scale)
	{
		base.transform.localScale = scale;
	}

	public void setScale(float x, float y, float z)
	{
		setScale(new Vector3(x, y, z));
	}

	public void setScaleX(float x)
	{
		Vector3 scale = getScale();
		scale.x = x;
		setScale(scale);
	}

	public void setScaleY(float y)
	{
		Vector3 scale = getScale();
		scale.y = y;
		setScale(scale);
	}

	public void setScaleZ(float z)
	{
		Vector3 scale = getScale();
		scale.z = z;
		setScale(scale);
	}

	/// <summary>
	/// Unity reports these angles normalized to 0–360, so rotationBy adds its delta to the
	/// normalized value.
	/// </summary>
	public Vector3 getRotation()
	{
		return base.transform.eulerAngles;
	}

	public void setRotation(Vector3 rotation)
	{
		base.transform.eulerAngles = rotation;
	}

	public void setRotation(float x, float y, float z)
	{
		setRotation(new Vector3(x, y, z));
	}

	public void setRotationX(float x)
	{
		Vector3 rotation = getRotation();
		rotation.x = x;
		setRotation(rotation);
	}

	public void setRotationY(float y)
	{
		Vector3 rotation = getRotation();
		rotation.y = y;
		setRotation(rotation);
	}

	public void setRotationZ(float z)
	{
		Vector3 rotation = getRotation();
		rotation.z = z;
		setRotation(rotation);
	}

	/// <summary>
	/// Returns 1 without a CanvasGroup, and setAlpha then does nothing, so alphaTo has no visible
	/// effect.
	/// </summary>
	public float getAlpha()
	{
		CanvasGroup component = GetComponent<CanvasGroup>();
		if (component != null)
		{
			return component.alpha;
		}
		return 1f;
	}

	public void setAlpha(float alpha)
	{
		CanvasGroup component = GetComponent<CanvasGroup>();
		if (component != null)
		{
			component.alpha = alpha;
		}
	}

	public float getImageColorAlpha()
	{
		Image component = GetComponent<Image>();
		if (component != null)
		{
			return component.color.a;
		}
		return 1f;
	}

	public void setImageColorAlpha(float alpha)
	{
		Image component = GetComponent<Image>();
		if (component != null)
		{
			Color color = component.color;
			color.a = alpha;
			component.color = color;
		}
	}

	/// <summary>
	/// Turns a world target into the parent-relative value given to TweenPosition.Begin: subtracts
	/// the parent's world x and y, then divides by Ratio; z passes unchanged. The parent must carry
	/// a BaseViewController. Example: target x 700, parent x 400, Ratio 1.5 gives 200.
	/// </summary>
	public void moveTo(float duration, Vector3 position, UITweener.Method ease)
	{
		position.x -= getParent().GetComponent<BaseViewController>().getPosition().x;
		position.y -= getParent().GetComponent<BaseViewController>().getPosition().y;
		position.x /= Ratio;
		position.y /= Ratio;
		TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, duration, position);
		tweenPosition.method = ease;
		tweenPosition.onFinished.Clear();
	}

	public void moveBy(float duration, Vector3 deltaPosition, UITweener.Method ease)
	{
		Vector3 position = getPosition();
		Vector3 newPosition = default(Vector3);
		newPosition.x = position.x + deltaPosition.x;
		newPosition.y = position.y + deltaPosition.y;
		newPosition.z = position.z + deltaPosition.z;
		moveTo(duration, newPosition, ease);
	}

	/// <summary>
	/// Moves so the rect's center, not the pivot, ends on position; z is measured from the current
	/// position.
	/// </summary>
	public void moveCenterTo(float duration, Vector3 position, UITweener.Method ease)
	{
		Vector3 center = getPosition();
		center.x = getCenterRect();
		center.y = getMidRect();
		Vector3 deltaPosition = default(Vector3);
		deltaPosition.x = position.x - center.x;
		deltaPosition.y = position.y - center.y;
		deltaPosition.z = position.z - center.z;
		moveBy(duration, deltaPosition, ease);
	}

	public void moveToPivotParent(float duration, UITweener.Method ease)
	{
		TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, duration, new Vector3(0f, 0f, 0f));
		tweenPosition.method = ease;
		tweenPosition.onFinished.Clear();
	}

	public void scaleTo(float duration, Vector3 scale, UITweener.Method ease)
	{
		TweenScale tweenScale = TweenScale.Begin(base.gameObject, duration, scale);
		tweenScale.method = ease;
		tweenScale.onFinished.Clear();
	}

	/// <summary>
	/// Multiplies component-wise: scale (2, 2, 1) by (0.5, 0.5, 1) gives (1, 1, 1).
	/// </summary>
	public void scaleBy(float duration, Vector3 deltaScale, UITweener.Method ease)
	{
		Vector3 scale = getScale();
		Vector3 newScale = default(Vector3);
		newScale.x = scale.x * deltaScale.x;
		newScale.y = scale.y * deltaScale.y;
		newScale.z = scale.z * deltaScale.z;
		scaleTo(duration, newScale, ease);
	}

	public void rotationTo(float duration, Vector3 rotation, UITweener.Method ease)
	{
		Quaternion qua = getQuaternion(rotation);
		TweenRotation tweenRotation = TweenRotation.Begin(base.gameObject, duration, qua);
		tweenRotation.method = ease;
		tweenRotation.onFinished.Clear();
	}

	public void rotationBy(float duration, Vector3 deltaRotation, UITweener.Method ease)
	{
		Vector3 rotation = getRotation();
		Vector3 newRotation = default(Vector3);
		newRotation.x = rotation.x + deltaRotation.x;
		newRotation.y = rotation.y + deltaRotation.y;
		newRotation.z = rotation.z + deltaRotation.z;
		rotationTo(duration, newRotation, ease);
	}

	/// <summary>
	/// Tweens world position on this view's own animator, created on first use; calling again
	/// mid-move makes the earlier coroutine jump to its end and stop.
	/// </summary>
	public void moveTo(float duration, ValueAnimator.Ease ease, Vector3 position)
	{
		if (positionAnmator == null)
		{
			positionAnmator = new ValueAnimator();
		}
		StartCoroutine(positionAnmator.getFloat(getPosition(), position, duration, ease, delegate(Vector3 value)
		{
			setPosition(value);
		}));
	}

	public void moveBy(float duration, ValueAnimator.Ease ease, Vector3 deltaPosition)
	{
		Vector3 position = getPosition();
		Vector3 newPosition = default(Vector3);
		newPosition.x = position.x + deltaPosition.x;
		newPosition.y = position.y + deltaPosition.y;
		newPosition.z = position.z + deltaPosition.z;
		moveTo(duration, ease, newPosition);
	}

	public void alphaTo(float duration, ValueAnimator.Ease ease, float alpha)
	{
		if (alphaAnimator == null)
		{
			alphaAnimator = new ValueAnimator();
		}
		// Alpha rides in x; y and z stay 0 and the callback ignores them.
		StartCoroutine(alphaAnimator.getFloat(new Vector3(getAlpha(), 0f, 0f), new Vector3(alpha, 0f, 0f), duration, ease, delegate(Vector3 value)
		{
			setAlpha(value.x);
		}));
	}

	public GameObject AddView(GameObject gameObject)
	{
		return Object.Instantiate(gameObject);
	}

	public void RemoveView(GameObject gameObject)
	{
		Object.Destroy(gameObject);
	}

	public void AddChild(GameObject child)
	{
		child.transform.SetParent(base.transform);
	}

	public void RemoveChild(GameObject child)
	{
		child.transform.SetParent(null);
	}

	public void SetParent(GameObject parent)
	{
		base.transform.SetParent(parent.transform);
	}

	public void SetNullParent()
	{
		base.transform.SetParent(null);
	}

	/// <summary>
	/// Needs a parent: at the root transform.parent is null and reading gameObject from it throws.
	/// </summary>
	public GameObject getParent()
	{
		return base.transform.parent.gameObject;
	}

	public Quaternion getQuaternion(Vector3 rotation)
	{
		return Quaternion.Euler(rotation);
	}

	public float getRadian(float angle)
	{
		return angle * (float)System.Math.PI / 180f;
	}

	public float getAngle(float radian)
	{
		return radian * 180f / (float)System.Math.PI;
	}

	/// <summary>
	/// The coroutine belongs to this component, so the callback is dropped if its GameObject is
	/// destroyed or deactivated first.
	/// </summary>
	public void StartDelay(float duration, Function function)
	{
		StartCoroutine(Delay(duration, function));
	}

	private IEnumerator Delay(float duration, Function function)
	{
		yield return new WaitForSeconds(duration);
		function();
	}

	private void Demo()
	{
		StartDelay(5f, delegate
		{
			Debug.Log("StartDelay");
		});
	}

	public GameObject getCurrentSelectedGameObject()
	{
		return EventSystem.current.currentSelectedGameObject;
	}

	public void setSpriteFromUrl(Image image, string url)
	{
		StartCoroutine(DownloadImage(image, url));
	}

	/// <summary>
	/// On a download error the image is left unchanged. Otherwise the sprite is the bottom-left
	/// square of side min(width, height), pivot centered: a 400×300 texture gives a 300×300 sprite.
	/// </summary>
	private IEnumerator DownloadImage(Image image, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			yield break;
		}
		int size = (www.texture.width < www.texture.height) ? www.texture.width : www.texture.height;
		image.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
	}
}
