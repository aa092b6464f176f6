// Stands in for the Vuforia AR engine's runtime, camera and behaviour singletons (no camera: the host reports what it would see).
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// The hidden "[Vuforia]" object (DontDestroyOnLoad) stands for the engine's lifetime: once it is destroyed
    /// (an engine reset) the next access starts a fresh, uninitialized engine.
    /// </summary>
    internal static class VuforiaEngine
    {
        static GameObject root;
        static VuforiaRuntime runtime;
        static CameraDevice camera;
        static VuforiaBehaviour behaviour;

        static void Ensure()
        {
            if (!root)
            {
                root = new GameObject("[Vuforia]");
                Object.DontDestroyOnLoad(root);
                runtime = new VuforiaRuntime();
                camera = new CameraDevice();
                behaviour = null;
            }
        }

        internal static VuforiaRuntime Runtime
        {
            get { Ensure(); return runtime; }
        }

        internal static CameraDevice Camera
        {
            get { Ensure(); return camera; }
        }

        /// <summary>The scene's VuforiaBehaviour (the AR camera), else a hidden one on the engine object.</summary>
        internal static VuforiaBehaviour Behaviour
        {
            get
            {
                Ensure();
                behaviour = behaviour ? behaviour : Object.FindObjectOfType<VuforiaBehaviour>() ?? root.AddComponent<VuforiaBehaviour>();
                return behaviour;
            }
            set
            {
                Ensure();
                behaviour = behaviour ? behaviour : value;
            }
        }
    }

    /// <summary>The AR camera's behaviour: enabled = the camera runs.</summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        public static VuforiaBehaviour Instance => VuforiaEngine.Behaviour;

        void Awake()
        {
            VuforiaEngine.Behaviour = this;
        }
    }

    public class VuforiaRuntime
    {
        public enum InitState { NOT_INITIALIZED, INITIALIZED }

        internal VuforiaRuntime()
        {
        }

        public static VuforiaRuntime Instance => VuforiaEngine.Runtime;

        public InitState InitializationState { get; private set; }

        /// <summary>Initializes at once.</summary>
        public void InitVuforia()
        {
            InitializationState = InitState.INITIALIZED;
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        internal CameraDevice()
        {
        }

        public static CameraDevice Instance => VuforiaEngine.Camera;

        /// <summary>Host-facing: the last focus mode set.</summary>
        public FocusMode CurrentFocusMode { get; private set; }

        /// <summary>Every mode is supported: records it and returns true.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            CurrentFocusMode = mode;
            return true;
        }
    }
}
