using System.Diagnostics;
using UnityEngine;

/*
 * Unityのdebugを極力一行で使えるようにしたもの。
 * 字面長いとなんか嫌なので
 */

namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// クラス名+debugでDebugの省略版
    /// </summary>
    public static class DebugEx
    {
        #region Debug.Log

        /// <summary>
        /// Debug.Logの省略版
        /// </summary>
        /// <param name="message"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void Log(string message)
        {
            // Because of Conditional("DEBUG_LOG"), the compiler drops every call, including
            // evaluation of its arguments, unless DEBUG_LOG is defined where the call is compiled.
            UnityEngine.Debug.Log(message);
        }

        /// <summary>
        /// Debug.Log(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void Log(string message, params object[] args)
        {
            // With no args the message is logged as-is, so literal braces need no escaping. With
            // args, a placeholder that does not match them makes string.Format throw
            // FormatException.
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.Log(sendMessage);
        }

        /// <summary>
        /// 指定したオブジェクトとともにDebug.Log(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="context"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void Log(string message, UnityEngine.Object context, params object[] args)
        {
            // A lone UnityEngine.Object after the message binds to this context overload, not to
            // the format args. The console entry then highlights that object.
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.Log(sendMessage, context);
        }

        /// <summary>
        /// Debug.LogWarningの省略版
        /// </summary>
        /// <param name="message"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogWarning(string message)
        {
            // Same compile-out rule as Log. The warning level shows as a warning in the Unity
            // console.
            UnityEngine.Debug.LogWarning(message);
        }

        /// <summary>
        /// Debug.LogWarning(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogWarning(string message, params object[] args)
        {
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.LogWarning(sendMessage);
        }

        /// <summary>
        /// 指定したオブジェクトとともにDebug.LogWarning(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="context"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogWarning(string message, UnityEngine.Object context, params object[] args)
        {
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.LogWarning(sendMessage, context);
        }

        /// <summary>
        /// Debug.LogErrorの省略版
        /// </summary>
        /// <param name="message"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogError(string message)
        {
            // Same compile-out rule. Errors logged through here vanish entirely from builds
            // without DEBUG_LOG.
            UnityEngine.Debug.LogError(message);
        }

        /// <summary>
        /// Debug.LogError(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogError(string message, params object[] args)
        {
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.LogError(sendMessage);
        }

        /// <summary>
        /// 指定したオブジェクトとともにDebug.LogError(string.Format())の省略版
        /// </summary>
        /// <param name="message"></param>
        /// <param name="context"></param>
        /// <param name="args"></param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void LogError(string message, UnityEngine.Object context, params object[] args)
        {
            string sendMessage = (args == null || args.Length == 0) ? message : string.Format(message, args);
            UnityEngine.Debug.LogError(sendMessage, context);
        }
        #endregion

        #region Debug.DrawLine

        /// <summary>
        /// Debug.DrawLineのコンパイルスイッチ付き
        /// </summary>
        /// <param name='start'>
        /// 開始座標
        /// </param>
        /// <param name='end'>
        /// 終了座標
        /// </param>
        /// <param name='color'>
        /// 色
        /// </param>
        /// <param name='duration'>
        /// 時間
        /// </param>
        /// <param name='depthTest'>
        /// 深度テストを受けるかどうか
        /// </param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = -1.0f, bool depthTest = false)
        {
            // depthTest defaults to false here, so the line is drawn through scene geometry unless
            // true is passed.
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
        }
        #endregion

        #region Debug.DrawRay

        /// <summary>
        /// Debug.DrawRayのコンパイルスイッチ付き
        /// </summary>
        /// <param name='start'>
        /// 開始座標
        /// </param>
        /// <param name='dir'>
        /// 方向
        /// </param>
        /// <param name='color'>
        /// 色
        /// </param>
        /// <param name='duration'>
        /// 時間
        /// </param>
        /// <param name='depthTest'>
        /// 深度テストを受けるかどうか
        /// </param>
        [System.Diagnostics.Conditional("DEBUG_LOG")]
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = -1.0f, bool depthTest = false)
        {
            // dir is an offset, not a normalized direction. The ray ends at start + dir.
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
        }
        #endregion
    }
}
