// Stands in for the NGUI UI library's slider (UISlider), in the shape of the project's own modified copy:
// its state is protected and Init/Set are protected virtual, so a derived meter (HUDHealthBar) can redo
// them. Nothing renders: the value scales the foreground and moves the thumb, and a change of value is
// sent to eventReceiver's functionName with the value (a float).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}

	/// <summary>The slider whose change is being sent; null otherwise.</summary>
	public static UISlider current;

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName;
	public int numberOfSteps = 0;
	/// <summary>The foreground's size at a value of 1; taken from the foreground or the collider when left zero.</summary>
	public Vector2 fullSize = Vector2.zero;

	[SerializeField] protected float rawValue = 1f;
	protected BoxCollider mCol;
	protected bool mInitDone;
	protected float mStepValue = 1f;

	/// <summary>The value from 0 to 1, in steps when numberOfSteps is above 1.</summary>
	public float sliderValue
	{
		get { return mStepValue; }
		set { Set(value, false); }
	}

	void Awake()
	{
		mCol = GetComponent<BoxCollider>();
	}

	void Start()
	{
		Init();
		Set(rawValue, true);
	}

	protected virtual void Init()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		if (fullSize == Vector2.zero) {
			if (foreground != null)
				fullSize = foreground.localScale;
			else if (mCol != null)
				fullSize = mCol.size;
		}
	}

	/// <summary>Takes the value (clamped, then stepped); when it differs from the last one, or when forced,
	/// shows it and sends it.</summary>
	protected virtual void Set(float input, bool force)
	{
		Init();
		float val = Mathf.Clamp01(input);
		rawValue = val;
		if (numberOfSteps > 1)
			val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
		if (!force && mStepValue == val)
			return;
		mStepValue = val;

		Vector3 scale = fullSize;
		if (direction == Direction.Horizontal)
			scale.x *= val;
		else
			scale.y *= val;
		if (foreground != null)
			foreground.localScale = scale;
		if (thumb != null) {
			Vector3 pos = thumb.localPosition;
			if (direction == Direction.Horizontal)
				pos.x = scale.x;
			else
				pos.y = scale.y;
			thumb.localPosition = pos;
		}

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
			current = this;
			eventReceiver.SendMessage(functionName, mStepValue, SendMessageOptions.DontRequireReceiver);
			current = null;
		}
	}
}
