/*
 * Receives animation event calls carrying an int, float, string or engine object and forwards each
 * to the delegate field of the same kind. A call whose delegate is null is dropped, so an event
 * can fire before any handler is attached without failing.
 */
using UnityEngine;

namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// アニメーションイベントの受け口
    /// アニメーションから呼ばれたイベントを登録されたハンドラに渡す
    /// </summary>
    public class AnimationEventDitector : MonoBehaviour
    {
        public delegate void OnIntEventHandler(int value);
        /// <summary>
        /// The handler fields are public delegates, so = replaces any earlier handler while +=
        /// chains another.
        /// </summary>
        public OnIntEventHandler onIntEvent;

        public delegate void OnFloatEventHandler(float value);
        public OnFloatEventHandler onFloatEvent;

        public delegate void OnStringEventHandler(string value);
        public OnStringEventHandler onStringEvent;

        /// <summary>
        /// Object here is UnityEngine.Object, not System.Object, because only UnityEngine is
        /// imported.
        /// </summary>
        public delegate void OnObjectEventHandler(Object value);
        public OnObjectEventHandler onObjectEvent;

        /// <summary>
        /// 整数型の通知
        /// </summary>
        public void OnIntEvent(int value)
        {
            if (onIntEvent != null) {
                onIntEvent(value);
            }
        }

        /// <summary>
        /// 小数の通知
        /// </summary>
        public void OnFloatEvent(float value)
        {
            if (onFloatEvent != null) {
                onFloatEvent(value);
            }
        }

        /// <summary>
        /// 文字列の通知
        /// </summary>
        public void OnStringEvent(string value)
        {
            if (onStringEvent != null) {
                onStringEvent(value);
            }
        }

        /// <summary>
        /// オブジェクト型の通知
        /// </summary>
        public void OnObjectEvent(Object value)
        {
            if (onObjectEvent != null) {
                onObjectEvent(value);
            }
        }
    }
}
