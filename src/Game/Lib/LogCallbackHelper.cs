/*
 * Subscribes callbacks to Unity's log stream, either for every message or only for exceptions.
 */
using System;

using UnityEngine;

using Jalraren.Lib;

namespace Jalraren.Lib {
    public static class LogCallbackHelper {
        public static void RegisterLogCallback(Application.LogCallback callback) {
            Application.logMessageReceived += callback;
        }

        public static void RegisterExceptionLogCallback(Application.LogCallback callback) {
            // The wrapper lambda is what gets subscribed, so the callback cannot later be removed
            // with -= callback.
            Application.logMessageReceived += (logString, stackTrace, logType) => {
                if (logType == LogType.Exception) {
                    callback(logString, stackTrace, logType);
                }
            };
        }
    }
}
