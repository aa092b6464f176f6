/*
 * Implements the stack as a last-in-first-out list of screens. A push sets the screen's sibling
 * index to its depth, moves its local position that many separation distances opposite this
 * object's forward direction, and then plays or skips the enter animation. A pop removes the top
 * screen and plays or skips its exit animation.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ElnoVik.UIStack
{
	public class WorldUIStackManager : UIStackManager 
	{
		[SerializeField]
		float _separationDistance;

		Stack<FlowAnimation> _screenStack;

		protected override void Awake()
		{
			// The stack is created before base.Awake because Init pushes the start-up screens
			// through it.
			_screenStack = new Stack<FlowAnimation>(); 

			base.Awake();
		}
		public override void Push(string id)
		{
			FlowAnimation screen = GetScreen(id);

			if (screen != null)
			{
				_screenStack.Push(screen);
				screen.gameObject.transform.SetSiblingIndex(_screenStack.Count - 1);
				// For example, with a separation of 0.5 and three screens stacked, the top one
				// sits 1.0 unit along -forward.
				screen.gameObject.transform.localPosition = -transform.forward * _separationDistance * (_screenStack.Count - 1);

				screen.Enter();
			}
			else
			{
				Debug.LogError(string.Format("({0}): No se encontro la pantalla con la clave especificada. ({1})", gameObject.name, id));
			}
		}
			
		public override void FastPush(string id)
		{
			FlowAnimation screen = GetScreen(id);
			
			if (screen != null)
			{
				_screenStack.Push(screen);
				screen.gameObject.transform.SetSiblingIndex(_screenStack.Count - 1);
				screen.gameObject.transform.localPosition = -transform.forward * _separationDistance * (_screenStack.Count - 1);

				screen.SkipToEnter();
			}
			else
			{
				Debug.LogError(string.Format("({0}): No se encontro la pantalla con la clave especificada. ({1})", gameObject.name, id));
			}
		}


		public override void Pop()
		{
			// Popping an empty stack does nothing.
			if (_screenStack.Count > 0)
			{
				FlowAnimation screen = _screenStack.Pop();
				screen.Exit();
			}
		}

		public override void FastPop()
		{
			if (_screenStack.Count > 0)
			{
				FlowAnimation screen = _screenStack.Pop();
				screen.SkipToExit();
			}
		}

		/// <summary>
		/// Empties the stack through FastPop, so every screen snaps out without its exit animation.
		/// </summary>
		public override void PopAll()
		{
			while (_screenStack.Count > 0)
			{
				FastPop();
			}
		}
	}
}
