/*
 * Forwards stack calls by screen id to _targetManager.
 */
using UnityEngine;

namespace ElnoVik.UIStack
{
	public abstract class BaseUIStackManagerProxy : MonoBehaviour
	{
		/// <summary>
		/// Subclasses fill this in Awake; until it is set, or if the lookup fails, every forwarding
		/// call throws on null.
		/// </summary>
		protected UIStackManager _targetManager;

		public void Push(string id)
		{
			_targetManager.Push(id);
		}
		public void PushFast(string id)
		{
			_targetManager.FastPush(id);
		}
		
		public void Pop()
		{
			_targetManager.Pop();
		}
		public void PopFast()
		{
			_targetManager.FastPop();
		}

		public void PopAll()
		{
			_targetManager.PopAll();
		}
	}
}
