/*
 * Shows one localized entry in a Text or an Image. On enable it waits until LocalizationManager
 * opens its canLocalize gate, then looks up its key and hands the value to a CacheableItem, whose
 * completion callback SetReady writes the result into the UI. ChangeLocalizedValue swaps keys at
 * runtime, and WaitForLocalizedReady lets a coroutine wait until the displayed value is in place.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Localization.Data;

namespace Localization.Core
{
    public class LocalizedObject : MonoBehaviour
    {
        /// <summary>
        /// Resolved in LocalizationManager's dictionaries; an unknown key gives an empty value.
        /// </summary>
        public string key = "PLACE_VALID_KEY";

        /// <summary>
        /// Read once in Init to choose the handler; SetReady and GetText read it on each call.
        /// </summary>
        public DlDataType type;

        public Image image;
        public Text txt;

        [HideInInspector]
        public bool isReady = false;

        [HideInInspector]
        public ReadyAction onRuntimeChangeEnd = new ReadyAction();
        [HideInInspector]
        public WaitForLocalizedReady forLocalizedReady = new WaitForLocalizedReady();
        
        private CacheableItem cachItem = new CacheableItem();

        /// <summary>
        /// Receives the loaded value from the Load callback; SetReady casts it to string or
        /// Texture2D according to type.
        /// </summary>
        private object resultObj = null;

        /// <summary>
        /// Set by SetReady; once true, later enables do not localize again.
        /// </summary>
        private bool alreadyLocalized = false;

        /// <summary>
        /// Keeps a second Localize from starting while one is already waiting.
        /// </summary>
        private bool beingLocalized = false;

        private Coroutine localizeCoroutine = null;

        #region Monobehaviour Methods

        private void Awake()
        {
            Init();
            if (key == string.Empty){
                Debug.LogError("key is empty on gameobject: " + gameObject.name);
            }
        }

        private void OnEnable()
        {
            if(!alreadyLocalized)localizeCoroutine = StartCoroutine(Localize());
        }

        private void OnDisable()
        {
            // Deactivating the object stops Localize (disabling only this component does not), so
            // the next OnEnable must be free to run it again.
            if(!gameObject.activeInHierarchy)beingLocalized = false;
        }

        #endregion

        #region Object Life Stuff

        private IEnumerator Localize(){

            if(beingLocalized)yield break;

            beingLocalized = true;

            yield return new WaitUntil(() => LocalizationManager.canLocalize);

            // A non-null args array makes SetReady invoke onRuntimeChangeEnd as well.
            string[] args = new string[]{string.Empty};

            SetLocalizedValue(false, args);
        }

        private void Init()
        {
            cachItem.SetActioneer(this);
            forLocalizedReady.SetTarget(this);

            switch (type)
            {
                case DlDataType.TEXT:
                    cachItem.SetHandlingType(new LocalizedText());
                    break;
                case DlDataType.IMAGE:
                    cachItem.SetHandlingType(new LocalizedImage());
                    break;
            }
        }

        #endregion

        #region Key Changing

        /// <summary>
        /// Attemps to load data by one of two ways. local and server, based on the game stage (fetching from internet for the first time or local file)
        /// </summary>
        /// <param name="fromServer"></param>
        /// <param name="args"></param>
        /// <param name="onFinishedAction"></param>
        public void SetLocalizedValue(bool fromServer, string[] args=null, UnityAction<string[]> onFinishedAction = null)
        {
            // Created fresh on each call, so callbacks from earlier calls are not triggered again.
            ReadyAction onFinish = new ReadyAction();

            if(onFinishedAction != null)
                onFinish.AddListener(onFinishedAction);

            // Added after the caller's callback, so SetReady is registered last.
            onFinish.AddListener(SetReady);

            // Cleared first so WaitForLocalizedReady waits for this new value rather than the
            // previous one.
            isReady = false;
            resultObj = null;

            switch (type)
            {
                case DlDataType.TEXT:
                    // Preset to an object of the right type so the cast in SetReady has something
                    // to convert if no value is delivered.
                    resultObj = string.Empty;
                    cachItem.Load<string>(
                        LocalizationManager.Instance.GetLocalizedValue(type, key), 
                        (val) =>
                        {
                            resultObj = val;
                        }, 
                        fromServer,
                        args,
                        onFinish
                    );
                    break;
                case DlDataType.IMAGE:
                    resultObj = new Texture2D(0,0);

                    cachItem.Load<Texture2D>(
                        LocalizationManager.Instance.GetLocalizedValue(type, key),
                        (val) => {
                            resultObj = val;
                        },
                        fromServer,
                        args,
                        onFinish
                    );
                    break;
            }
        }

        /// <summary>
        /// The callback is registered as onRuntimeChangeEnd, so it runs once the UI is updated and
        /// only when args is non-null.
        /// </summary>
        public void ChangeLocalizedValue(string newKey, string[] args = null, UnityAction<string[]> changeFinished = null)
        {
            key = newKey;
            onRuntimeChangeEnd.RemoveAllListeners();

            if(changeFinished != null)
            {
                onRuntimeChangeEnd.AddListener(changeFinished);
                SetLocalizedValue(false, args);
            }
            else SetLocalizedValue(false, args);
        }
        #endregion

        #region helpers

        public void SetReady(string[] args)
        {
            switch (type)
            {
                case DlDataType.TEXT:
                    string tmpString = (string)Convert.ChangeType(resultObj, typeof(string));
                    // Every backslash is removed; for example "50\%" becomes "50%".
                    tmpString = tmpString.Replace(@"\", string.Empty);
                    txt.text = tmpString;
                    break;
                case DlDataType.IMAGE:
                    Texture2D tmpTex = (Texture2D)Convert.ChangeType(resultObj, typeof(Texture2D));

                    Rect rec = new Rect(0, 0, tmpTex.width, tmpTex.height);
                    // The sprite covers the whole texture, with the pivot centred and 100 pixels
                    // per unit.
                    image.sprite = Sprite.Create(tmpTex, rec, new Vector2(0.5f,0.5f),100);
                    break;
            }

            if(args != null)onRuntimeChangeEnd.Invoke(args);

            isReady = true;
            beingLocalized = false;
            alreadyLocalized = true;
        }

        /// <summary>
        /// Returns the Localized Object key. Returns an empty string in case the
        /// requested information is invalid or not yet ready (alrtough the text might contain a valid data)
        /// </summary>
        /// <returns>Text Localized key Value</returns>
        public string GetText(){

            if(!isReady){
                Debug.LogError("Localized Object not ready");
                return string.Empty;
            }
            if(type != DlDataType.TEXT){
                Debug.LogError("Type must be Text");
                return string.Empty;
            }
            return txt.text;
        }

        #endregion

        #region Defaults

        private void DefaultRuntimeCompleted(string[] args){
            Debug.Log("Runtime key changed completed");
        }

        #endregion
    }

    public class WaitForLocalizedReady : CustomYieldInstruction
    {
        private LocalizedObject targetObject;

        public WaitForLocalizedReady(){
            string[] noArgs = new string[]{"cor"};

            if(targetObject!=null)targetObject.SetReady(noArgs);
        }

        public void SetTarget(LocalizedObject refObject){
            targetObject = refObject;
        }

        /// <summary>
        /// SetTarget must run first, which LocalizedObject does in Init. This stays true while
        /// isReady is false, so yielding the instruction pauses a coroutine until SetReady runs.
        /// </summary>
        public override bool keepWaiting
        {
            get{ return !targetObject.isReady; }
        }
    }

}
