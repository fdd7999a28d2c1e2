// Stand-in for the EZ GUI library: the buttons, radio buttons, progress bars, text fields and list items.
// A member of each control stands for the user's action: UIButton.Tap, UIRadioBtn.Value,
// UITextField.Text and Commit.
using UnityEngine;

public class UIButton : MonoBehaviour, IUIObject
{
	EZValueChangedDelegate changed;

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed += del;
	}

	// The user's tap.
	public void Tap()
	{
		if (changed != null)
			changed(this);
	}
}

public class UIRadioBtn : MonoBehaviour, IUIObject
{
	bool value;
	EZValueChangedDelegate changed;

	// Setting true clears the other radio buttons under the same parent (one group).
	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (value && transform.parent != null)
			{
				Transform group = transform.parent;
				for (int i = 0; i < group.childCount; i++)
				{
					UIRadioBtn other = group.GetChild(i).GetComponent<UIRadioBtn>();
					if (other != null && other != this)
						other.value = false;
				}
			}
			if (changed != null)
				changed(this);
		}
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed = del;
	}
}

public class UIProgressBar : MonoBehaviour, IUIObject
{
	float value;

	// Kept within 0..1.
	public float Value
	{
		get { return value; }
		set { this.value = value < 0 ? 0 : (value > 1 ? 1 : value); }
	}
}

public class UITextField : MonoBehaviour, IUIObject, IKeyFocusable
{
	string content = "";
	EZValueChangedDelegate changed;
	EZKeyboardCommitDelegate committed;

	// Setting it (the user's typing, or code) fires the value-changed delegates.
	public string Text
	{
		get { return content; }
		set
		{
			content = value ?? "";
			if (changed != null)
				changed(this);
		}
	}

	public string text
	{
		get { return Text; }
		set { Text = value; }
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed += del;
	}

	public void AddCommitDelegate(EZKeyboardCommitDelegate del)
	{
		committed += del;
	}

	// The user's return key.
	public void Commit()
	{
		if (committed != null)
			committed(this);
	}
}

public class UIListItem : MonoBehaviour, IUIListObject
{
	SpriteText textObj;

	public SpriteText TextObj
	{
		get { return textObj; }
	}

	// Setting it makes the child SpriteText when there is none yet.
	public string Text
	{
		get { return textObj != null ? textObj.Text : ""; }
		set
		{
			if (textObj == null)
			{
				GameObject child = new GameObject(name + " Text");
				child.transform.parent = transform;
				child.transform.localPosition = Vector3.zero;
				textObj = child.AddComponent<SpriteText>();
			}
			textObj.Text = value;
		}
	}
}
