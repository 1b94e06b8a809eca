/*
 * Small helpers: a collection emptiness check that treats null as empty, getting a component or
 * adding it when absent, and resetting a transform's local pose.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// 拡張メソッド
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// 要素が無ければtrueを返す (nullも空とみなす)
        /// </summary>
        public static bool IsEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// コンポーネントを取得し、無ければ追加する
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// ローカルの位置・回転・スケールを初期値に戻す
        /// </summary>
        public static void Identity(this Transform transform)
        {
            // Only local values are reset, so afterwards the object sits exactly at its parent's
            // position, rotation and scale.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
