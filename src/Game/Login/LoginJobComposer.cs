/*
 * Groups the login jobs: a pre-load, an all-asset process and a post-load SerializeJob, plus an
 * asset bundle download job. It reports combined completion and failure over the three serialize
 * jobs and returns the first error it finds in that order. PreRun can start the pre-load early,
 * and Run then starts the remaining jobs.
 */
using TeldaRel;
using TeldaRel.AssetBundle;

namespace Jalraren.Lib.Login
{
	public class LoginJobComposer 
    {
		public SerializeJob PreLoadJob { get; private set; }
		public SerializeJob PostLoadJob { get; private set; }

		public SerializeJob AllAssetProcessJob { get; private set; }
		public AsyncJob<IAssetDownloadWaitObject> AssetBundleDownloadJob { get; private set; }

		public bool IsAllDone
		{
			get
			{
				// AssetBundleDownloadJob is not part of this check, and Run does not start it.
				return (PreLoadJob.IsDone && AllAssetProcessJob.IsDone && PostLoadJob.IsDone);
			}
		}

		public bool IsError
		{
			get
			{
				// A failure counts only once that job is done, so an unfinished job never makes
				// this true.
				return ((PreLoadJob.IsDone == true && PreLoadJob.IsSuccess == false) ||
						(AllAssetProcessJob.IsDone == true && AllAssetProcessJob.IsSuccess == false) ||
						(PostLoadJob.IsDone == true && PostLoadJob.IsSuccess == false)) ? true : false;
			}
		}

		public LoginJobComposer(SerializeJob preLoadJob, SerializeJob allAssetDownloadJob, AsyncJob<IAssetDownloadWaitObject> assetBundleDownloadJob, SerializeJob postLoadJob) 
        {
            PreLoadJob = preLoadJob;
            AllAssetProcessJob = allAssetDownloadJob;
            AssetBundleDownloadJob = assetBundleDownloadJob;
            PostLoadJob = postLoadJob;
        }

		/// <summary>
		/// Checks in pipeline order, so the earliest failing stage's error is returned.
		/// </summary>
		public IErrorObject GetError()
		{
			if (PreLoadJob.ErrorObj != null)
			{
				return PreLoadJob.ErrorObj;
			}
			if (AllAssetProcessJob.ErrorObj != null)
			{
				return AllAssetProcessJob.ErrorObj;
			}
			if (PostLoadJob.ErrorObj != null)
			{
				return PostLoadJob.ErrorObj;
			}
			return null;
		}

		public void PreRun()
		{
			JobManager.Run(PreLoadJob);
		}
		
		public void Run()
        {
			// Only a finished PreLoadJob is skipped; one started by PreRun but not yet done is
			// passed to JobManager.Run again.
			if (!PreLoadJob.IsDone)
			{
            	JobManager.Run(PreLoadJob);
			}
            JobManager.Run(AllAssetProcessJob);
            JobManager.Run(PostLoadJob);
        }
    }
}
