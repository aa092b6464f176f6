using System.Collections;
using UnityEngine.Events;

namespace Localization.Data
{
    /// <summary>
    /// Receives the args given to Load once loading succeeds.
    /// </summary>
    public class ReadyAction : UnityEvent<string[]>{}
    /// <summary>
    /// The common class for actions to deal with the cachedata items
    /// </summary>
    public abstract class DataHandling
    {
        public abstract IEnumerator Load<T>(string _val, System.Action<T> result, bool fromServer, string[] args=null, ReadyAction onFinished = null);

        public abstract IEnumerator SaveLocally<T>(string _key, T _value, string lastModification, UnityAction onFinished = null);
}
}
