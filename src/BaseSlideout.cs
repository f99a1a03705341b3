/*
 * Base for slideout lists whose spawned cell objects are kept in allCells; subclasses rebuild them
 * through the Repopulate overrides.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseSlideout : MonoBehaviour {
	public List<GameObject> allCells;

	public bool repopulateOnNextEnable = false;

	public virtual void Repopulate() {
		foreach (GameObject go in allCells) {
			Destroy(go);
		}
		allCells.Clear();
		// After this, allCells stays null until a subclass assigns a new list.
		allCells = null;
	}

	public virtual void RepopulateOnNextEnable() {
		repopulateOnNextEnable = true;
	}

    public virtual void Repopulate(PurchasableItem item) {
    }
}
