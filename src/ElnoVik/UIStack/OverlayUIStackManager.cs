/*
 * Keeps a stack of screens found by id through the base class's GetScreen, pushing new screens on
 * top and popping the most recent. Each push sets the screen's sibling index from the stack depth,
 * which orders it among its siblings. The Fast variants jump to the end state with SkipToEnter and
 * SkipToExit instead of animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElnoVik.UIStack {
	public class OverlayUIStackManager : UIStackManager {

		private Stack<FlowAnimation> _screenStack = new Stack<FlowAnimation>();

		public override void Push(string id) {
			FlowAnimation screen = GetScreen(id);
			if(screen != null) {
				_screenStack.Push(screen);
				// Example: the third screen pushed gets Count 3 and sibling index 2. Pushing the
				// same id twice stacks the screen twice and moves it to the newer index.
				screen.gameObject.transform.SetSiblingIndex(_screenStack.Count - 1);
				screen.Enter();
			} else {
				Debug.LogError(string.Format("({0}): No se encontro la pantalla con la clave especificada. ({1})", this.gameObject.name, id));
			}
		}

		public override void FastPush(string id) {
			FlowAnimation screen = GetScreen(id);
			if(screen != null) {
				_screenStack.Push(screen);
				screen.gameObject.transform.SetSiblingIndex(_screenStack.Count - 1);
				screen.SkipToEnter();
			} else {
				Debug.LogError(string.Format("({0}): No se encontro la pantalla con la clave especificada. ({1})", this.gameObject.name, id));
			}
		}

		/// <summary>
		/// Popping an empty stack does nothing and logs no error.
		/// </summary>
		public override void Pop() {
			if(_screenStack.Count > 0) {
				FlowAnimation screen = _screenStack.Pop();
				screen.Exit();
			}
		}

		public override void FastPop() {
			if(_screenStack.Count > 0) {
				FlowAnimation screen = _screenStack.Pop();
				screen.SkipToExit();
			}
		}

		/// <summary>
		/// Uses FastPop, so every stacked screen jumps straight to its exit state without playing
		/// its exit animation.
		/// </summary>
		public override void PopAll() {
			while(_screenStack.Count > 0) {
				FastPop();
			}
		}
	}
}
