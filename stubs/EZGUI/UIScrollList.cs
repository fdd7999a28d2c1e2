// Stand-in for the EZ GUI library: UIScrollList, a list of items with a selection.
// ClickItem stands for the user's tap on an item (or on a control inside it).
// It is also an IUIObject (as in EZ GUI) so it can pass itself to its value-changed delegate.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
	public Vector2 viewableArea;

	List<IUIListObject> items = new List<IUIListObject>();
	IUIListObject selected;
	IUIObject lastClicked;
	EZValueChangedDelegate changed;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject SelectedItem
	{
		get { return selected; }
	}

	public IUIObject LastClickedControl
	{
		get { return lastClicked; }
	}

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed = del;
	}

	// Adds the item's IUIListObject and parents the item under the list.
	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = itemGO.GetComponent(typeof(IUIListObject)) as IUIListObject;
		if (item == null)
		{
			Debug.LogWarning("UIScrollList.AddItem: " + itemGO.name + " has no IUIListObject component.");
			return;
		}
		itemGO.transform.parent = transform;
		items.Add(item);
	}

	// Removes every item; destroys them when asked, else only takes them out of the list.
	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in items)
		{
			if (destroy)
				Destroy(item.gameObject);
			else
				item.transform.parent = null;
		}
		items.Clear();
		selected = null;
		lastClicked = null;
	}

	// The user's tap on an item, or on one of its controls.
	public void ClickItem(IUIListObject item, IUIObject control = null)
	{
		selected = item;
		lastClicked = control ?? item;
		if (changed != null)
			changed(this);
	}
}
