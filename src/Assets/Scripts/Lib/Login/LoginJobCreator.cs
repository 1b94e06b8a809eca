/*
 * Builds the login sequence as a set of named jobs and hands four of them to a LoginJobComposer.
 * The same player-ID setup job instance goes into the pre-load job and is also waited on by the
 * asset-processing job. The asset-download job is added to the asset-processing job and also
 * passed to the composer separately. Setup steps that yield are written as iterator methods, so
 * their bodies run only when the job advances the enumerator.
 */
using System.Collections;
using Jalraren.Lib.Components.Sound;
using TeldaRel;
using TeldaRel.AssetBundle;
using TeldaRel.DeAL;
using TeldaRel.Help;
using TeldaRel.Security;
using TeldaRel.Transaction;
using SakashoAPI;
using UnityEngine;

namespace Jalraren.Lib.Login
{
	public static class LoginJobCreator
	{
		/// <summary>
		/// Builds the shared PlayerIdStatus first, because its flag is later read by the
		/// CreatePlayer condition inside the player-ID job.
		/// </summary>
		public static LoginJobComposer Create()
		{
			SakashoManager.CreateInstance();
			var playerIdStatus = new PlayerIdStatus();//创建playID 初始状态
			var initPlayerIDJob = CreateInitPlayerIDJob(playerIdStatus);//创建初始化playID 任务
			var daoJob = CreateDaoJob();//创建dao list管理
			var assetBundleDownloadJob = new AsyncJob<IAssetDownloadWaitObject>(AssetBundleFetchAndSave, "AssetBundleDownload");//创建资源下载到本地 任务
			var preLoadJob = CreatePreLoadJob(initPlayerIDJob);//包含init palyID 任务

			var allAssetProcessJob = CreateAllAssetProcessJob(initPlayerIDJob, daoJob, assetBundleDownloadJob);//load dao + 资源下载检查+ 移除无用file
			var postLoadJob = CreatePostLoadJob();//加载公共背景音乐+加载sound资源包

			return new LoginJobComposer(preLoadJob,allAssetProcessJob,assetBundleDownloadJob,postLoadJob);
		}

		private static SerializeJob CreatePreLoadJob(IJob initPlayerIDJob)
		{
			var job = new SerializeJob("PreLoadJob");
			job.AddJob(initPlayerIDJob);
			return job;
		}

		/// <summary>
		/// Order matters here. PlayerIdStatus.Call is added after the GetPlayerStatus transaction
		/// and before CreatePlayer. So the condition reads the flag set from whatever PlayerId the
		/// earlier steps leave in SakashoLoginSetting.
		/// </summary>
		private static IJob CreateInitPlayerIDJob(PlayerIdStatus playerIdStatus)
		{
			var job = new SerializeJob("InitPlayerIDJob");
			job.AddJob(new Job(HandlerInitializer.Setup, "HandlerInitializer"));
			job.AddJob(new TransactionJob(new SakashoGetPlayerStatus(null), "GetPlayerStatus"));
			job.AddJob(new Job(playerIdStatus.Call, "PlayerIdStatus"));
			job.AddJob(new ConditionJob(new SakashoCreatePlayer(null), "CreatePlayer", () => playerIdStatus.IsInitializedPlayer));
			job.AddJob(new Job(InitializeErrorWindow(), "InitializeErrorWindow"));
			job.AddJob(new Job(StartSecurityChecker, "StartSecurityChecker"));//外挂检查

			return job;
		}

		private static IJob CreateDaoJob()
		{
			var job = new SerializeJob("DaoJob");
			job.AddJob(HeapManager.CreateLoadPlayerDataJob(TransactionSetting.PlayerClassFullNames, "LoadPlayerDao"));
			job.AddJob(HeapManager.CreateGetMastersJob(TransactionSetting.MasterClassFullNames, "GetMasterDao"));

			return job;
		}

		/// <summary>
		/// The WaitJob holds the same initPlayerIDJob instance that runs inside the pre-load job.
		/// The steps added after it (DAO loading, downloads, trash removal, DeAL setup) are queued
		/// behind that wait.
		/// </summary>
		private static SerializeJob CreateAllAssetProcessJob(IJob initPlayerIDJob, IJob daoJob, AsyncJob<IAssetDownloadWaitObject> assetBundleDownloadJob)
		{
			var job = new SerializeJob("AllAssetProcessJob");
			job.AddJob(new WaitJob(initPlayerIDJob, "WaitAssetBundleDownloadJob"));
			job.AddJob(daoJob);
			job.AddJob(assetBundleDownloadJob);
			job.AddJob(new Job(RemoveTrashFiles(), "RemoveTrashFiles"));
			SerializeJob dealProcessJob = CreateDealProcessJob();
			job.AddJob(dealProcessJob);

			return job;
		}

		private static SerializeJob CreatePostLoadJob()
		{

			var job = new SerializeJob("postLoadJob");
			job.AddJob(new Job(_initializePostLoadProcess(),"InitializePostLoadProcess"));

			return job;
		}

		private static SerializeJob CreateDealProcessJob()
		{
			var job = new SerializeJob("DealProcessJob");
			job.AddJob(new Job(InitializeDeAL(), "InitializeDeAL"));
	
			return job;
		}

		/// <summary>
		/// Checks each frame until the audio project reports available. It stops early if
		/// IsEternalStatus is set, then yields one more frame either way.
		/// </summary>
		private static IEnumerator InitializeDeAL()//初始化资源
		{
			AudioProject audioProject = AudioControlManager.AudioProject;
			while (!audioProject.IsAvailable)
			{
				if (audioProject.IsEternalStatus)
				{
					break;
				}
				yield return null;
			}
			yield return null;
		}

		/// <summary>
		/// Because this is an iterator, the callback is registered only when the job first advances
		/// the enumerator, not when InitializeErrorWindow() is called. The message is built only in
		/// debug builds.
		/// </summary>
		private static IEnumerator InitializeErrorWindow()//注册异常日志回调
		{
			LogCallbackHelper.RegisterExceptionLogCallback(
				(logString, stackTrace, logType) =>
				{
					string trackingMsg = string.Empty;
					if (Debug.isDebugBuild)
					{
						trackingMsg = string.Format("usreId: {0}\n{1}\n{2}", SakashoLoginSetting.PlayerId, logString, stackTrace);
					}
				});

			yield return null;
		}

		private static void StartSecurityChecker()
		{
			SecurityManager.StartChecker();
		}

		/// <summary>
		/// Passes AudioFileProvider.SaveFilesFromAssetBundle as the only post-process handler for
		/// fetched bundles.
		/// </summary>
		private static IAssetDownloadWaitObject AssetBundleFetchAndSave()//资源包列表与本地比对 找出额外增加的资源下载到本地 并得到unity AssetBundle
		{
			return AssetBundleLoader.FetchAllWithPostProcess(new AssetBundleDownloadPostProcessHandler[] { AudioFileProvider.SaveFilesFromAssetBundle });
		}

		/// <summary>
		/// Yields one frame before reading bundle infos. A null or empty array logs an error and
		/// ends the job without removing any files.
		/// </summary>
		private static IEnumerator RemoveTrashFiles()//移除本地多余的资源文件
		{
			yield return null;

			AssetBundleInfo[] infos = AssetBundleLoader.GetAllAssetBundleInfos();
			if (infos == null || infos.Length <= 0)
			{
				Debug.LogError("Invalid AssetBundleInfos");
				yield break;
			}

			yield return AudioFileProvider.RemoveTrashFiles(infos);
			yield return null;
		}

		/// <summary>
		/// Requests the two banks by name and then yields a single frame.
		/// </summary>
		private static IEnumerator _initializePostLoadProcess()//初始化gameAudio
		{
			GameAudioManager.Instance.LoadBank("CommonBGM");// 加载公共背景音乐
			GameAudioManager.Instance.LoadBank("SE");//加载sound资源包
			yield return null;
		}

		/// <summary>
		/// Waits, channel by channel and in array order, until each named DeAL channel reports
		/// available, checking once per frame.
		/// </summary>
		private static IEnumerator SetAudioChannelVolume()
		{
			string[] channelNames = { "ChannelHitSE",
													"ChannelWarningSE",
													"ChannelBattleBGM",
													"ChannelBossBurstSE",
													"ChannelCommonBGM",
													"ChannelCommonSE",
													"ChannelEnemyBurstSE",
													"ChannelPlayerBombSE",
													"ChannelPlayerBulletSE",
													"ChannelPlayerBurstSE"};

			for (int i = 0; i < channelNames.Length; ++i)
			{
				DeALAudioChannel channel = DeALAudio.Instance.GetChannel(channelNames[i]);
				while (!channel.IsAvailable)
				{
					yield return null;
				}
			}
			yield return null;
		}

		/// <summary>
		/// IsInitializedPlayer is true when PlayerId is zero or negative. For example, 0 gives true
		/// and 42 gives false.
		/// </summary>
		private class PlayerIdStatus
		{
			public bool IsInitializedPlayer { get; private set; }

			public void Call()
			{
				IsInitializedPlayer = (SakashoLoginSetting.PlayerId <= 0);
			}
		}
	}
}
