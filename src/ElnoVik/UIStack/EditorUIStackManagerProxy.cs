/*
 * Targets the manager assigned in the Inspector and logs an error in Awake if none is set.
 */
using UnityEngine;

namespace ElnoVik.UIStack
{
	public class EditorUIStackManagerProxy : BaseUIStackManagerProxy
	{
		[SerializeField]
		private UIStackManager _manager;

		void Awake()
		{
			_targetManager = _manager;

			if (_targetManager == null)
			{
				Debug.LogError(string.Format("UIStackManager not assigned! ({0})", name));
			}
		}
	}
}
