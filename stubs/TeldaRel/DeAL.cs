// Stand-in for the TeldaRel DeAL audio device: blank placeholder banks; every load, play, stop and volume is written to the output.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TeldaRel.DeAL
{
    public class PlayCompletedAudioNotice
    {
    }

    public class AudioProject
    {
        /// <summary>The placeholder project is there at once.</summary>
        public bool IsAvailable { get { return true; } }

        /// <summary>Never stuck in a state it cannot leave.</summary>
        public bool IsEternalStatus { get { return false; } }
    }

    public static class AudioControlManager
    {
        private static readonly AudioProject _audioProject = new AudioProject();

        public static AudioProject AudioProject { get { return _audioProject; } }

        public static bool IsAudioProjectAvailable { get { return _audioProject.IsAvailable; } }
    }

    /// <summary>Puts the sound banks fetched in asset bundles where the device reads them.</summary>
    public static class AudioFileProvider
    {
        /// <summary>The placeholder banks hold no files to save.</summary>
        public static void SaveFilesFromAssetBundle(AssetBundle.AssetBundleInfo info)
        {
        }

        /// <summary>Nothing saved, so nothing left over to remove.</summary>
        public static System.Collections.IEnumerator RemoveTrashFiles(AssetBundle.AssetBundleInfo[] infos)
        {
            yield break;
        }
    }

    /// <summary>One playing sound; one-shots end by themselves after a few frames, loops play until stopped.</summary>
    public class AudioEvent
    {
        internal int FramesLeft;
        internal readonly bool IsLoop;
        internal readonly Action<PlayCompletedAudioNotice> FinishCallback;

        internal AudioEvent(int eventId, string bankName, string eventName, bool isLoop, Action<PlayCompletedAudioNotice> finishCallback)
        {
            EventId = eventId;
            BankName = bankName;
            EventName = eventName;
            IsLoop = isLoop;
            FinishCallback = finishCallback;
            FramesLeft = 3;
            IsAvailable = true;
        }

        public int EventId { get; private set; }
        public string BankName { get; private set; }
        public string EventName { get; private set; }

        /// <summary>Playing.</summary>
        public bool IsAvailable { get; internal set; }

        public void Stop()
        {
            if (IsAvailable)
            {
                IsAvailable = false;
                EngineHost.Output.WriteLine("[audio] stop " + BankName + "/" + EventName);
            }
        }
    }

    public class DeALAudioChannel
    {
        private readonly string _name;

        internal DeALAudioChannel(string name)
        {
            _name = name;
        }

        public bool IsAvailable { get { return true; } }

        public void SetVolume(float volume)
        {
            EngineHost.Output.WriteLine("[audio] volume " + _name + " " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The audio device.</summary>
    public class DeALAudio : Singleton<DeALAudio>
    {
        /// <summary>The placeholder banks' looping events: all BGM, and these SE.</summary>
        private static readonly string[] LoopSE = { "warning_1", "player_bullet_1" };

        private readonly HashSet<string> _loadedBanks = new HashSet<string>();
        private readonly Dictionary<string, DeALAudioChannel> _channels = new Dictionary<string, DeALAudioChannel>();
        private readonly List<AudioEvent> _playing = new List<AudioEvent>();
        private int _lastEventId;

        public void LoadBank(string bankName)
        {
            EngineHost.Output.WriteLine("[audio] load bank " + bankName);
            _loadedBanks.Add(bankName);
        }

        public bool IsBankLoaded(string bankName)
        {
            return _loadedBanks.Contains(bankName);
        }

        public AudioEvent Play(string bankName, string eventName, Action<PlayCompletedAudioNotice> finishCallback)
        {
            EngineHost.Output.WriteLine("[audio] play " + bankName + "/" + eventName);
            bool isLoop = bankName != "SE" || Array.IndexOf(LoopSE, eventName) >= 0;
            var audioEvent = new AudioEvent(++_lastEventId, bankName, eventName, isLoop, finishCallback);
            _playing.Add(audioEvent);
            return audioEvent;
        }

        public DeALAudioChannel GetChannel(string channelName)
        {
            DeALAudioChannel channel;
            if (!_channels.TryGetValue(channelName, out channel))
            {
                channel = new DeALAudioChannel(channelName);
                _channels[channelName] = channel;
            }
            return channel;
        }

        private void Update()
        {
            foreach (AudioEvent audioEvent in _playing.ToArray())
            {
                if (audioEvent.IsAvailable && (audioEvent.IsLoop || --audioEvent.FramesLeft > 0))
                {
                    continue;
                }
                _playing.Remove(audioEvent);
                if (audioEvent.IsAvailable)
                {
                    audioEvent.IsAvailable = false;
                    if (audioEvent.FinishCallback != null)
                    {
                        audioEvent.FinishCallback(new PlayCompletedAudioNotice());
                    }
                }
            }
        }
    }
}
