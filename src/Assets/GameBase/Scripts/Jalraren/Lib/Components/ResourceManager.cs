using UnityEngine;

namespace Jalraren.Lib.Components
{
	/// <summary>
	/// リソースの読み込み
	/// </summary>
	public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
	{
		/// <summary>
		/// Resources から読み込む (無ければnull)
		/// </summary>
		public T Load<T>(string path) where T : Object
		{
			// The path is relative to a Resources folder and has no file extension.
			return Resources.Load<T>(path);
		}
	}
}
