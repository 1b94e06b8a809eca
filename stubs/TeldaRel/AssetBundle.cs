// Stand-in for the TeldaRel asset bundle loader: the bundles are the sound banks, fetched as blank placeholders with progress.
using System.Collections;
using System.Linq;

namespace TeldaRel.AssetBundle
{
    public class AssetBundleInfo
    {
        public AssetBundleInfo(string name)
        {
        }
    }

    /// <summary>Called with each bundle once it is fetched.</summary>
    public delegate void AssetBundleDownloadPostProcessHandler(AssetBundleInfo info);

    /// <summary>A running fetch; stepped once a frame, one bundle a step.</summary>
    public interface IAssetDownloadWaitObject : IEnumerator
    {
        float DownloadProgress { get; }
    }

    public static class AssetBundleLoader
    {
        private static readonly string[] BundleNames = { "SE", "CommonBGM", "Thema1", "Thema2", "Thema3" };

        public static AssetBundleInfo[] GetAllAssetBundleInfos()
        {
            return BundleNames.Select(name => new AssetBundleInfo(name)).ToArray();
        }

        public static IAssetDownloadWaitObject FetchAllWithPostProcess(AssetBundleDownloadPostProcessHandler[] handlers)
        {
            return new Fetch(GetAllAssetBundleInfos(), handlers);
        }

        private class Fetch : IAssetDownloadWaitObject
        {
            private readonly AssetBundleInfo[] _infos;
            private readonly AssetBundleDownloadPostProcessHandler[] _handlers;
            private int _fetched;

            public Fetch(AssetBundleInfo[] infos, AssetBundleDownloadPostProcessHandler[] handlers)
            {
                _infos = infos;
                _handlers = handlers;
            }

            public float DownloadProgress { get { return (float)_fetched / _infos.Length; } }

            public object Current { get { return null; } }

            public bool MoveNext()
            {
                if (_fetched == _infos.Length)
                {
                    return false;
                }
                foreach (AssetBundleDownloadPostProcessHandler handler in _handlers)
                {
                    handler(_infos[_fetched]);
                }
                _fetched++;
                return true;
            }

            public void Reset()
            {
                _fetched = 0;
            }
        }
    }
}
