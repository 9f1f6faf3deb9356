/*
 * Bridges the game to the vendor's Android SDK through JNI. Init creates the native object and
 * keeps it in a static field shared by every instance. Every other call forwards to that object
 * only when it exists and does nothing before Init. Strings coming back from the native side
 * arrive in MessageHandler, which raises OnAdClosed, and in ButtonReceiver. ButtonReceiver parses
 * the JSON requested by LoadButton into a DordevelButton and hands it to the callback that
 * LoadButton stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    [RequireComponent(typeof(DordevelPlugin))]
    public class DordevelAds : MonoBehaviour
    {
        public const string GAME_OBJECT_NAME = "UnityDordevelSDKPlugin";

        private bool dummyAdShow;

        /// <summary>
        /// Sent to the native init call as its first argument, so changing it after Init has no
        /// effect on the SDK object already created.
        /// </summary>
        [Tooltip("Реклама будет готова к показу без задержки, как только загрузится.")]
        public bool showOnStart;

        /// <summary>
        /// Set by LoadButton and invoked by ButtonReceiver. A later LoadButton replaces it, so only
        /// the most recent caller receives a button.
        /// </summary>
        private Action<DordevelButton> _onButtonLoadedCallback;

        /// <summary>
        /// Static, so it is shared by all DordevelAds instances. It stays null until Init assigns
        /// the object returned by the native init.
        /// </summary>
        private static AndroidJavaObject dordevelSDKObject;

        public event Action OnAdClosed;

        public void Init(string sdkToken)
        {
            // Calls the Java class's static init with (showOnStart, sdkToken) and keeps the
            // returned object for all later calls.
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.dordevel.dordevelsdkunity.SDK");
            dordevelSDKObject = androidJavaClass.CallStatic<AndroidJavaObject>("init", new object[]
            {
                    this.showOnStart,
                    sdkToken
            });
        }

        public void MessageHandler(string message)
        {
            // Only the exact string "ad_closed" is handled; every other message is logged as an
            // error.
            if (message == "ad_closed")
            {
                // Guards against raising the event when nothing has subscribed.
                if (this.OnAdClosed != null)
                {
                    OnAdClosed();
                }
                return;
            }
            Debug.LogError("Unhandled message : " + message);
        }

        public void ButtonReceiver(string buttonData)
        {
            // The `as` cast yields null for anything that does not decode to a JSON object, and
            // parsing stops there.
            Dictionary<string, object> dictionary = Ads.Json.Deserialize(buttonData) as Dictionary<string, object>;
            if (dictionary == null)
            {
                Debug.LogError("Error decode json");
                return;
            }
            DordevelButton dordevelButton = new DordevelButton();
            object text = string.Empty;
            // Both "text" and "image" keys are required. If either is missing, the button is
            // dropped and the callback never fires.
            if (dictionary.TryGetValue("text", out text))
            {
                dordevelButton.Text = (text as string);
            }
            else
            {
                Debug.LogError("ButtonText Parse Error");
                return;
            }
            object image = string.Empty;
            if (dictionary.TryGetValue("image", out image))
            {
                // The 1×1 texture is a starting size that LoadImage replaces with the decoded
                // image's size. If decoding fails, the error is logged but the button is still
                // delivered with that texture.
                Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                byte[] data = Convert.FromBase64String(image as string);
                if (data != null && !texture2D.LoadImage(data))
                {
                    Debug.LogError("ButtonImage Load Error");
                }
                dordevelButton.Texture = texture2D;
            }
            else
            {
                Debug.LogError("ButtonImage Parse Error");
                return;
            }
            // Clicking the button goes back through RunButtonAction to the native SDK; nothing
            // else happens in C#.
            dordevelButton.Action = this.RunButtonAction;
            if (this._onButtonLoadedCallback != null)
            {
                this._onButtonLoadedCallback(dordevelButton);
            }
        }

        public void LoadButton(Action<DordevelButton> onButtonLoadedCallback)
        {
            // Without an SDK object, the callback is not stored and no button is requested, so it
            // never fires.
            if (dordevelSDKObject != null)
            {
                UnityEngine.Debug.Log("LoadButton android");
                this._onButtonLoadedCallback = onButtonLoadedCallback;
                dordevelSDKObject.Call("LoadButton", new object[0]);
            }
        }

        private void RunButtonAction()
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("RunButtonAction", new object[0]);
            }
        }

        public void SetPersonalizedAds(bool enabled)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("setPersonalizedAds", new object[]
                {
                    enabled
                });
            }
        }

        public void ShowAd()
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("ShowAd", new object[0]);
            }
        }

        public bool isAdReady
        {
            get
            {
                // Short-circuits to false before Init; otherwise it asks the native object afresh
                // on each read.
                return dordevelSDKObject != null && dordevelSDKObject.Call<bool>("isAdReady", new object[0]);
            }
        }

        /// <summary>
        /// The SendEvent overloads forward one to five strings to the native SendEvent with the
        /// same number of arguments.
        /// </summary>
        public void SendEvent(string p1)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("SendEvent", new object[]
                {
                    p1
                });
            }
        }

        public void SendEvent(string p1, string p2)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("SendEvent", new object[]
                {
                    p1,
                    p2
                });
            }
        }

        public void SendEvent(string p1, string p2, string p3)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("SendEvent", new object[]
                {
                    p1,
                    p2,
                    p3
                });
            }
        }

        public void SendEvent(string p1, string p2, string p3, string p4)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("SendEvent", new object[]
                {
                    p1,
                    p2,
                    p3,
                    p4
                });
            }
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5)
        {
            if (dordevelSDKObject != null)
            {
                dordevelSDKObject.Call("SendEvent", new object[]
                {
                    p1,
                    p2,
                    p3,
                    p4,
                    p5
                });
            }
        }
    }
}
