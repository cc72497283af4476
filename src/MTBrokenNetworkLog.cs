/*
 * Keeps a persistent first-in, first-out queue of JSON messages that failed to send, and resends
 * them when the network is reachable. Attach stores the send callback and creates one GameObject
 * carrying this component. Awake reloads earlier messages from PlayerPrefs, where they are stored
 * as one string joined with "+++". Record and ReportError add messages to the static queue, and
 * each change is saved while an instance exists. While the device is online, Update sends up to
 * five messages per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MTBrokenNetworkLog : MonoBehaviour {
    private const float RESEND_INTERVAL = 1f;
    private const string PREFS_KEY = "MTJsonName";
    private const int MAX_QUEUE_COUNT = 3000;
    private const int MAX_RESEND_COUNT_PER_TIME = 5;

    private static MTBrokenNetworkLog instance = null;
    private static bool isDirty = false;
    private static float recordTimer = 0f;
    private static Queue<string> jsonQueue = new Queue<string> ();
    private static Action<string> sendMethod = null;

    public static void Attach(Transform _parent, Action<string> _sendMethod) {
        if (instance != null) {
            return;
        }

        sendMethod = _sendMethod;

        // Awake runs inside AddComponent, so saved messages are already loaded when Attach
        // returns.
        instance = new GameObject().AddComponent<MTBrokenNetworkLog>();
        instance.transform.SetParent (_parent);
    }

    private void Awake() {
        //load old data to queue
        string _allJson = PlayerPrefs.GetString (PREFS_KEY);
        // RemoveEmptyEntries drops the empty piece left after the trailing separator that
        // SaveQueue writes.
        string[] _singleJsons = _allJson.Split (new string[] { "+++" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string _json in _singleJsons) {
            jsonQueue.Enqueue (_json);
        }
    }

    public static void Record(string _json) {
        // At the cap the oldest message is dropped, so the count never goes above 3000.
        if (jsonQueue.Count >= MAX_QUEUE_COUNT) {
            jsonQueue.Dequeue ();
        }

        jsonQueue.Enqueue (_json);

        // Without an instance, the message is held only in memory until an instance next saves.
        if (instance != null) {
            instance.SaveQueue ();
        }
    }

    public static void ReportError(string _error, string _text) {
        // A "400 Bad Request" error is dropped; any other failed message is queued for a resend.
        if (_error == "400 Bad Request") {
            return;
        }

        // Messages are queued only after Attach has supplied a send callback.
        if (sendMethod != null) {
            Record (_text);
        }
    }

    private void Update() {
        if (jsonQueue.Count == 0) {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (isDirty) {
                recordTimer += Time.unscaledDeltaTime;
                if (recordTimer >= RESEND_INTERVAL) {
                    recordTimer = 0f;
                    SaveQueue ();
                }
            }
            return;
        } else {
            if (sendMethod == null) {
                return;
            }
                
            // This takes the smaller of 5 and the queue length; with 12 messages queued, frames
            // send 5, 5, then 2.
            int _count = (MAX_RESEND_COUNT_PER_TIME <= jsonQueue.Count) ? MAX_RESEND_COUNT_PER_TIME : jsonQueue.Count;
            for (int i = 0; i < _count; i++) {
                // A message is removed before sending, so it returns to the queue only through a
                // later Record or ReportError call.
                string _json = jsonQueue.Dequeue ();
                if (_json != "") {
                    sendMethod (_json);
                }

            }
            SaveQueue ();
            return;
        }


    }

    private void SaveQueue() {
        isDirty = false;
        string _sendStr = "";
        // Rebuilds the whole string on every save, so the cost grows with the queue length.
        foreach (string _json in jsonQueue) {
            _sendStr += _json;
            _sendStr += "+++";
        }
        PlayerPrefs.SetString (PREFS_KEY, _sendStr);
        PlayerPrefs.Save ();
    }

    private void OnApplicationPause(bool _pause) {
        if (_pause) {
            SaveQueue ();
        }
    }

    private void OnDestroy() {
        // Saving happens before the queue is cleared, so pending messages survive for the next
        // Awake; the static fields are then reset so a later Attach starts fresh.
        SaveQueue ();
        instance = null;
        recordTimer = 0f;
        jsonQueue.Clear ();
        sendMethod = null;
    }
}
