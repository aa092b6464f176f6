/*
 * Keeps a dictionary that maps string ids to FlowAnimation screens and declares the push and pop
 * operations that subclasses implement. On Awake, Init runs four steps in order. It adds each
 * configured screen's four UnityEvents as listeners on its animation's enter and exit callbacks,
 * registers the screens by id, and, if the flag is set, snaps every screen to its exited state.
 * Last, it pushes the start-up screens in list order. OnDestroy removes those same listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ElnoVik.UIStack
{
	/// <summary>
	/// An Inspector entry that pairs an id with its screen animation and the events raised when the
	/// enter or exit animation starts and ends.
	/// </summary>
	[System.Serializable]
	struct UIStackScreen
	{
		[SerializeField]
		public string _id;
		[SerializeField]
		public FlowAnimation _uiAnimationObject;
		[SerializeField]
		public UnityEvent _onPushStartCallback;
		[SerializeField]
		public UnityEvent _onPushEndCallback;
		[SerializeField]
		public UnityEvent _onPopStartCallback;
		[SerializeField]
		public UnityEvent _onPopEndCallback;

	}

	[System.Serializable]
	struct ScreenPushCommand
	{
		[Tooltip("Identificador de interfaz")]
		public string _id;
		[Tooltip("Apilar pantalla saltando animaciones y eventos")]
		public bool _fastPush;
	}

	public abstract class UIStackManager : MonoBehaviour 
	{
	    [SerializeField]
	    [Tooltip("Cambiar el estado de todas las pantallas iniciales a desactivadas.")]
		bool _resetScreensOnInit;
	    [SerializeField]
		[Tooltip("Interfaces a agregar al registro del manejador durante la inicialización.")]
		List<UIStackScreen> _initialScreenSetup = null;
		[SerializeField]
		[Tooltip("Listado de interfaces a las que hacer Push durante la inicialización. El orden del arreglo define cual interfaz queda en el tope.")]
		List<ScreenPushCommand> _initialScreenPush = null;
	    
	    Dictionary<string, FlowAnimation> _screenDictionary = new Dictionary<string, FlowAnimation>();


		protected virtual void Awake()
		{ 
			Init();
		}

		protected virtual void Init()
		{
			SetupInitialScreens();

			// Dictionary.Add throws on a repeated id, so each configured id must be unique.
			for (int i = 0; i < _initialScreenSetup.Count; i++)
			{
				AddScreen(_initialScreenSetup[i]._id, _initialScreenSetup[i]._uiAnimationObject);
			}

			// This runs after registration so every registered screen, including those pushed
			// below, starts from its exited state.
			if (_resetScreensOnInit)
			{
				ResetScreenStates();
			}

			// Pushing comes last because Push and FastPush find screens in the dictionary filled
			// above.
			for (int i = 0; i < _initialScreenPush.Count; i++)
			{
				if (_initialScreenPush[i]._fastPush)	FastPush(_initialScreenPush[i]._id);
				else									Push(_initialScreenPush[i]._id);
			}
		}

	    /// <summary>
	    /// Returns null for an unregistered id instead of throwing; the push methods check for
	    /// this.
	    /// </summary>
	    protected FlowAnimation GetScreen(string id)
	    {
		    FlowAnimation screen;
			if (_screenDictionary.TryGetValue(id, out screen))
		    {
				return screen;
		    }

			return null;
		}
	    
	    public abstract void Push(string id);
	    public abstract void FastPush(string id);
	    public abstract void Pop();
	    public abstract void FastPop();
	    public abstract void PopAll();

		protected virtual void OnDestroy()
		{
			for (int i = 0; i < _initialScreenSetup.Count; i++)
			{
				UIStackScreen screen = _initialScreenSetup[i];
				// Entries whose animation is unset or already destroyed are skipped.
				if (screen._uiAnimationObject == null) continue;
				screen._uiAnimationObject.OnEnterStartCallbackRemoveListener(screen._onPushStartCallback.Invoke);
				screen._uiAnimationObject.OnEnterEndCallbackRemoveListener(screen._onPushEndCallback.Invoke);
				screen._uiAnimationObject.OnExitStartCallbackRemoveListener(screen._onPopStartCallback.Invoke);
				screen._uiAnimationObject.OnExitEndCallbackRemoveListener(screen._onPopEndCallback.Invoke);
			}
		}

		void AddScreen(string id, FlowAnimation ui)
		{
			_screenDictionary.Add(id, ui);
		}

		void SetupInitialScreens()
		{
			for (int i = 0; i < _initialScreenSetup.Count; i++)
			{
				UIStackScreen screen = _initialScreenSetup[i];
				screen._uiAnimationObject.OnEnterStartCallbackAddListener(screen._onPushStartCallback.Invoke);
				screen._uiAnimationObject.OnEnterEndCallbackAddListener(screen._onPushEndCallback.Invoke);
				screen._uiAnimationObject.OnExitStartCallbackAddListener(screen._onPopStartCallback.Invoke);
				screen._uiAnimationObject.OnExitEndCallbackAddListener(screen._onPopEndCallback.Invoke);
			}
			
		}

	    /// <summary>
	    /// Acts only on registered screens' animations; no stack contents change.
	    /// </summary>
	    void ResetScreenStates()
	    {
			foreach (var screenDictionaryObj in _screenDictionary)
			{
				screenDictionaryObj.Value.SkipToExit();
			}
	    }
	}
}
