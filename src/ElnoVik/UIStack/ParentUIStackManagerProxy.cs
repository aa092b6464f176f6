/*
 * Finds the UIStackManager on this object or its nearest ancestor in Awake and logs if there is
 * none.
 */
using UnityEngine;

namespace ElnoVik.UIStack {

public class ParentUIStackManagerProxy : BaseUIStackManagerProxy
{
	void Awake()
	{
		_targetManager = gameObject.GetComponentInParent<UIStackManager>();

		if (_targetManager == null)
		{
			Debug.LogError(string.Format("UIStackManager not found in parent! ({0})", name));
		}
	}
}
}
