using UnityEngine;
using UnityEngine.Events;

namespace Localization.Data
{    
    /// <summary>
    /// Runs Load and Save through a DataHandling strategy, as coroutines on the actioneer. Both
    /// setters must be called first.
    /// </summary>
    public class CacheableItem 
    {
        DataHandling _handlingType;

        MonoBehaviour actioneer;

        public void SetHandlingType(DataHandling dataHandling)
        {
            _handlingType = dataHandling;
        }
        public void SetActioneer(MonoBehaviour _val)
        {
            actioneer = _val;
        }
        /// <summary>
        /// Tries to load item from database. Data type must be match
        /// </summary>
        /// <param name="_val">value used to get information about actual data (this could be websource, app persistent datapath, etc)</param>
        /// <typeparam name="T">the expected value type</typeparam>
        public void Load<T>(string _val, System.Action<T> result, bool fromServer, string[] args , ReadyAction onFinished = null)
        {
            // The missing actioneer is only logged, and StartCoroutine is still reached.
            if(!actioneer)
            {
                Debug.LogError("Cacheable item does not have an actioneer");
            }
            actioneer.StartCoroutine(_handlingType.Load<T>(_val, result, fromServer, args, onFinished));
        }

        public void Save<T>(string _key, T _val, string lastModification, UnityAction onFinished = null)
        {
            if(!actioneer)
            {
                Debug.LogError("Cacheable item does not have an actioneer");
            }
            actioneer.StartCoroutine(_handlingType.SaveLocally<T>(_key, _val, lastModification, onFinished));
        }
    }
}
