using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldaRel;
using TeldaRel.DeAL;
using TeldaRel.Scene;
using TeldaRel.Transaction;
using TeldaRel.AssetBundle;
using TeldaRel.AssetBundle.ResourceUtility;
using Jalraren.Lib;
using Jalraren.Lib.Storage;
using Jalraren.Lib.Components;
using Jalraren.Lib.Components.Serialize;
using Jalraren.Lib.Transaction;
using Jalraren.Game.Constant;
using Jalraren.Game.Data.Base;
using Jalraren.Game.Manager;
using Jalraren.Game.Transaction;

namespace Jalraren.Lib.Components.Sound
{
    /// <summary>
    /// Every call starts a coroutine that waits for its bank or channel. Calls return before the
    /// sound actually plays.
    /// </summary>
    public class GameAudioManager : TeldaRel.Singleton<GameAudioManager>
    {

        /// <summary>
        /// auto begin play bgm.
        /// </summary>
        private bool _isBGMPlaying = false;

        /// <summary>
        /// interval playing.
        /// </summary>
        private bool _isPlaying = false;

        /// <summary>
        /// stack the current bgm.
        /// </summary>
        private List<AudioEvent> _currentBGMList = new List<AudioEvent>();

        private Dictionary<string, AudioEvent> _loopSEAudioEventMap = new Dictionary<string, AudioEvent>();

        /// <summary>
        /// The counter starts at 100 s, so the first interval play is not held back unless the
        /// interval is longer than that.
        /// </summary>
        private float _counter = 100f;

        /// <summary>
        /// time of the last interval playing.
        /// </summary>
        private float _playedTime = 0f;

        #region life cycle

        protected override void Awake()
        {
            base.Awake();
        }

        #endregion life cycle

        #region public methods

        public void LoadBank(string bankName)
        {
            // The bank load waits until the audio project is available. The call itself does not
            // wait.
            StartCoroutine(_LoadDeAL(bankName));
        }

        /// <summary>
        /// play the bgm.
        /// the stack is only save one last deAL sound
        /// bgm should be longer than 3 minutes and design specified loop point because application will not remove this.
        /// </summary>
        /// <param name="bankName">sound bank name</param>
        /// <param name="soundEventName">sound event name</param>
        /// <param name="finishCallback">callback</param>
        /// <returns></returns>
        public IEnumerator PlayBGM(string bankName, string soundEventName, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            // Only the event name is checked. A null bank name passes.
            if (string.IsNullOrEmpty(soundEventName))
            {
                Debug.LogWarning("the sound bank name or sound event name or the both string is null.");
                yield break;
            }
            yield return StartCoroutine(_PlayDeALBGM(bankName, soundEventName, finishCallback));
        }

        /// <summary>
        /// play the SE.
        /// </summary>
        /// <param name="soundEventName">sound event name</param>
        /// <param name="isLoop">loop or not.</param>
        /// <param name="finishCallback">callback</param>
        public void PlaySE(string soundEventName, bool isLoop = false, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            if (string.IsNullOrEmpty(soundEventName))
            {
                Debug.LogWarning("the sound bank name or sound event name or the both string is null.");
                return;
            }
            // Sound effects always come from the bank "SE".
            StartCoroutine(_PlayDeALSE("SE", soundEventName, isLoop, finishCallback));
        }

        /// <summary>
        /// play the SE with interval.
        /// </summary>
        /// <param name="soundEventName"></param>
        /// <param name="intervalTime"></param>
        /// <param name="finishCallback"></param>
        public void PlaySEInterval(string soundEventName, float intervalTime, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            if (string.IsNullOrEmpty(soundEventName))
            {
                Debug.LogWarning("the sound bank name or sound event name or the both string is null.");
                return;
            }
            // While one interval play is waiting, further calls are dropped, not queued.
            if (_isPlaying == true)
            { return; }
            _isPlaying = true;
            StartCoroutine(_PlayDeALSEInterval("SE", soundEventName, intervalTime, finishCallback));
        }

        /// <summary>
        /// PlaySEInterval method.
        /// plays audio event.
        /// </summary>
        private IEnumerator _PlayDeALSEInterval(string bankName, string soundEventName, float intervalTime, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            while (!Singleton<DeALAudio>.Instance.IsBankLoaded(bankName))
            {
                yield return null;
            }
            // The time since the last play is added: played at 10.0 s with an interval of 0.5 s, a
            // call at 10.3 s starts at 0.3 and waits about 0.2 s more.
            _counter += Time.time - _playedTime;
            while (_counter < intervalTime)
            {
                _counter += Time.deltaTime;
                yield return null;
            }

            Singleton<DeALAudio>.Instance.Play(bankName, soundEventName, finishCallback);
            _isPlaying = false;
            _counter = 0.0f;
            _playedTime = Time.time;
        }

        /// <summary>
        /// stop the SE.
        /// </summary>
        /// <param name="soundEventName">sound event name</param>
        public void StopSE(string soundEventName)
        {
            if (string.IsNullOrEmpty(soundEventName))
            {
                Debug.LogWarning("the sound bank name or sound event name or the both string is null.");
                return;
            }
            // This key must match the one built in _PlayDeALSE, "SE" + "_" + name. Only loops
            // started with isLoop are in the map.
            string key = "SE_" + soundEventName;
            if (_loopSEAudioEventMap.ContainsKey(key))
            {
                AudioEvent se = _loopSEAudioEventMap[key];
                // The entry is removed before the stop finishes, so a new loop under the same key
                // can be added at once.
                _loopSEAudioEventMap.Remove(key);
                StartCoroutine(_StopSE(se));
            }
        }

        /// <summary>
        /// stop the SE.
        /// </summary>
        /// <param name="audioEvent"></param>
        /// <returns>IEnumerator</returns>
        private IEnumerator _StopSE(AudioEvent audioEvent)
        {
            // The event is stopped only once it has an id and is available.
            while (audioEvent.EventId < 0)
            {
                yield return null;
            }

            while (!audioEvent.IsAvailable)
            {
                yield return null;
            }

            audioEvent.Stop();
        }

        /// <summary>
        /// stop the current bgm.
        /// </summary>
        public void StopCurrentBGM()
        {
            if (_currentBGMList.Count > 0)
            {
                StartCoroutine(_StopCurrentBGM());
            }
        }

        /// <summary>
        /// StopCurrentBGM method.
        /// stop the current bgm.
        /// </summary>
        private IEnumerator _StopCurrentBGM()
        {
            // BGMs are stopped one at a time, oldest first, each waiting until it has finished.
            while (_currentBGMList.Count > 0)
            {
                yield return StartCoroutine(_StopDeALBGM());
            }
            _isBGMPlaying = false;
        }

        /// <summary>
        /// StopCurrentBGM method.
        /// stop the current bgm.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator _StopDeALBGM()
        {
            var _bgm = _currentBGMList[0];
            _bgm.Stop();
            // The entry is removed only after the event is no longer available, so Count stays
            // above 0 until it has actually stopped.
            while (_bgm.IsAvailable)
            {
                yield return null;
            }
            _currentBGMList.Remove(_bgm);
        }



        /// <summary>
        /// _LoadDeAL method.
        /// load the sound bank files.
        /// </summary>
        /// <returns></returns>
        private IEnumerator _LoadDeAL(string bankName)
        {
            while (!AudioControlManager.IsAudioProjectAvailable)
            {
                yield return null;
            }
            Singleton<DeALAudio>.Instance.LoadBank(bankName);
        }

        /// <summary>
        /// _PlayDeALSE method.
        /// plays Audio event.
        /// </summary>
        /// <param name="bankName">sound bank name</param>
        /// <param name="soundEventName">sound event name</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator _PlayDeALSE(string bankName, string soundEventName, bool isLoop, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            while (!Singleton<DeALAudio>.Instance.IsBankLoaded(bankName))
            {
                yield return null;
            }

            if (isLoop == true)
            {
                var key = bankName + "_" + soundEventName;
                if (_loopSEAudioEventMap.ContainsKey(key))
                {
                    // StopSE removes the old entry at once, so the Add below finds the key free.
                    StopSE(soundEventName);
                }

                var se = Singleton<DeALAudio>.Instance.Play(bankName, soundEventName, finishCallback);
                _loopSEAudioEventMap.Add(key, se);
            }
            else
            {
                var se = Singleton<DeALAudio>.Instance.Play(bankName, soundEventName, finishCallback);
            }
        }

        /// <summary>
        /// _PlayDeALBGM method.
        /// plays Audio event.
        /// </summary>
        /// <param name="bankName">sound bank name</param>
        /// <param name="soundEventName">sound event name</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator _PlayDeALBGM(string bankName, string soundEventName, System.Action<PlayCompletedAudioNotice> finishCallback = null)
        {
            while (!Singleton<DeALAudio>.Instance.IsBankLoaded(bankName))
            {
                yield return null;
            }
            if (_currentBGMList.Count > 0)
            {
                // If the same event from the same bank is already playing, it is left running and
                // not restarted.
                if (_currentBGMList[_currentBGMList.Count - 1].IsAvailable && _currentBGMList[_currentBGMList.Count - 1].EventName == soundEventName && _currentBGMList[_currentBGMList.Count - 1].BankName == bankName)
                {
                    // the sound is playing
                    yield break;
                }
            }
            // The loop below waits for _isBGMPlaying, which _StopCurrentBGM clears only after the
            // list is empty.
            StopCurrentBGM();

            while (_isBGMPlaying == true)
            {
                yield return null;
            }

            var bgm = Singleton<DeALAudio>.Instance.Play(bankName, soundEventName, finishCallback);
            // The BGM is listed only once it is available, so the list holds only started events.
            while (!bgm.IsAvailable)
            {
                yield return null;
            }
            _currentBGMList.Add(bgm);
            _isBGMPlaying = true;
        }
        #endregion

        #region setting

        /// <summary>
        /// SetVolume method.
        /// set the voliume of deAL audio channel.
        /// use this interface when user setting.
        /// </summary>
        /// <param name="channelName">channel name</param>
        /// <param name="volume">volume is between 0 to 1</param>
        public void SetVolume(string channelName ,float volume, System.Action finishCallback = null)
        {
            StartCoroutine(_SetDeALAudioChannelVolume(channelName, volume, finishCallback));
        }

        /// <summary>
        /// _SetDeALAudioChannelVolume method.
        /// set the volume of deAL audio channel.
        /// </summary>
        private IEnumerator _SetDeALAudioChannelVolume(string channelName, float volume, System.Action Callback = null)
        {

            var channel = Singleton<DeALAudio>.Instance.GetChannel(channelName);
            // The channel is looked up again every frame until it exists.
            while (channel == null)
            {
                yield return null;
                channel = Singleton<DeALAudio>.Instance.GetChannel(channelName);
            }

            while (!channel.IsAvailable)
            {
                yield return null;
            }

            // The volume is between 0 and 1.
            channel.SetVolume(volume);
            if (Callback != null)
            {
                // The callback runs only after the volume has been set.
                Callback();
            }
        }

        #endregion
    }
}
