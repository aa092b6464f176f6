/*
 * Writes the global Screen.sleepTimeout from choices set in the inspector, once when the component
 * starts and once when it is destroyed. It also offers public methods to switch the value at
 * runtime. Each SleepConfig value other than None is cast straight to the timeout, and None leaves
 * the current setting alone. The setting is global, so the last write wins across every instance
 * and scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalnoLix
{
    public class SleepTimeoutProxy : MonoBehaviour
    {
        [SerializeField]
        private SleepConfig _startValue = SleepConfig.None;
        [SerializeField]
        private SleepConfig _destroyValue = SleepConfig.None;

        /// <summary>
        /// Runs once before the first frame update; None and any unlisted value fall through
        /// without a write.
        /// </summary>
        private void Start()
        {
            switch (_startValue)
            {
                case SleepConfig.None:
                    break;
                case SleepConfig.NeverSleep:
                    Screen.sleepTimeout = (int)SleepConfig.NeverSleep;
                    break;
                case SleepConfig.SystemSetting:
                    Screen.sleepTimeout = (int)SleepConfig.SystemSetting;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Choosing NeverSleep for the start value and SystemSetting here keeps the screen awake
        /// only while this object exists.
        /// </summary>
        private void OnDestroy()
        {
            switch (_destroyValue)
            {
                case SleepConfig.None:
                    break;
                case SleepConfig.NeverSleep:
                    Screen.sleepTimeout = (int)SleepConfig.NeverSleep;
                    break;
                case SleepConfig.SystemSetting:
                    Screen.sleepTimeout = (int)SleepConfig.SystemSetting;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Public and parameterless so UI events can call it; it applies at once, whatever the
        /// inspector fields hold.
        /// </summary>
        public void SetNeverSleep()
        {
            Screen.sleepTimeout = (int)SleepConfig.NeverSleep;
        }

        public void SetSystemSetting()
        {
            Screen.sleepTimeout = (int)SleepConfig.SystemSetting;
        }

        /// <summary>
        /// NeverSleep and SystemSetting take Unity's SleepTimeout constants, so the casts give
        /// valid sleepTimeout values; None means leave it untouched.
        /// </summary>
        public enum SleepConfig
        {
            None = 0,
            NeverSleep = SleepTimeout.NeverSleep,
            SystemSetting = SleepTimeout.SystemSetting,
        }
    }
}
