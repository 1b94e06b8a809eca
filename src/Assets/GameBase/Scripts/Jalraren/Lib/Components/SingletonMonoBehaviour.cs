/*
 * Keeps one shared instance of a MonoBehaviour type. Instance finds one in the scene, or else
 * creates a new GameObject carrying it. Awake destroys any later duplicate, and OnDestroy records
 * the frame so that Instance does not recreate the object during that same frame.
 */
using UnityEngine;

namespace Jalraren.Lib.Components
{
	/// <summary>
	/// シーンに1つだけ存在するMonoBehaviour
	/// シーンに無ければ参照した時に生成する
	/// </summary>
	public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		// インスタンスが破棄されたフレーム
		private static int _destroyedFrame = -1;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					T found = FindObjectOfType<T>();
					if (found != null)
					{
						_instance = found;
					}
					// シーン破棄中(破棄と同じフレーム)は作り直さず、破棄済みのインスタンスを返す
					else if ((object)_instance == null || _destroyedFrame != Time.frameCount)
					{
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			// 既に別のインスタンスがあれば自身を破棄する
			if (_instance != null && !ReferenceEquals(_instance, this))
			{
				Destroy(gameObject);
				return;
			}
			_instance = this as T;
		}

		protected virtual void OnDestroy()
		{
			if (ReferenceEquals(_instance, this))
			{
				_destroyedFrame = Time.frameCount;
			}
		}
	}
}
