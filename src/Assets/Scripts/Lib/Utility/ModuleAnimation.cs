/*
 * Provides a small frame-driven animation framework. Each piece has Play, Stop, Pause and Resume,
 * plus an Update that its owner calls once per frame. SequenceAnimation runs its children one
 * after another, SpawnAnimation runs them together until each reports complete, and EventAnimation
 * invokes a callback on its first active Update. BaseAnimation drives a float Counter from 0 to a
 * duration by Time.deltaTime and takes completion from that counter; WaitAnimation uses it only to
 * let time pass. Composites start each child with PlayMode.Once and decide for themselves whether
 * to finish or restart.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalraren.Lib.Utility
{
    #region 基底アニメーションクラス

    /// <summary>
    /// Holds the play, pause and complete flags shared by every animation. Subclasses supply Update
    /// and return early from it while paused or not playing.
    /// </summary>
    public abstract class BaseModuleAnimation
    {
        /// <summary>
        /// Read by SequenceAnimation to choose between finishing and restarting after its last
        /// child.
        /// </summary>
        protected PlayMode _mode;

        protected bool _isPlay;
        protected bool _isComplete;
        protected bool _isPause;

        /// <summary>
        /// A new animation is idle: it does not advance until Play is called.
        /// </summary>
        public BaseModuleAnimation()
        {
            this._mode = PlayMode.Once;
            this._isPlay = this._isComplete = this._isPause = false;
        }

        public virtual bool IsPlay()
        {
            return this._isPlay;
        }

        public virtual bool IsComplete()
        {
            return this._isComplete;
        }

        public virtual bool IsPause()
        {
            return this._isPause;
        }

        public abstract void Update();

        /// <summary>
        /// Clears completion and pause, so Play also restarts a finished or paused animation.
        /// </summary>
        public virtual void Play(PlayMode mode = PlayMode.Once)
        {
            this._mode = mode;
            this._isPlay = true;
            this._isComplete = this._isPause = false;
        }

        public virtual void Stop()
        {
            this._isPlay = this._isComplete = this._isPause = false;
        }

        /// <summary>
        /// Only sets a flag; the time that passes while paused is not counted, because each Update
        /// returns before advancing.
        /// </summary>
        public virtual void Pause()
        {
            this._isPause = true;
        }

        public virtual void Resume()
        {
            this._isPause = false;
        }
    }
    #endregion

    #region シーケンスアニメーション

    /// <summary>
    /// Runs its children in order, advancing _currentIndex when the current child reports complete.
    /// </summary>
    public class SequenceAnimation : BaseModuleAnimation
    {
        List<BaseModuleAnimation> _animationList;
        /// <summary>
        /// Index of the child being played. It is only valid while the list is non-empty, which is
        /// why Stop and Update check Count first.
        /// </summary>
        int _currentIndex;

        public SequenceAnimation(params BaseModuleAnimation[] animations)
        {
            this._animationList = new List<BaseModuleAnimation>();
            this._animationList.AddRange(animations);
            this._currentIndex = 0;
        }

        public override void Play(PlayMode mode = PlayMode.Once)
        {
            base.Play(mode);
            // Children are not reset here; each one is started when Update reaches it.
            this._currentIndex = 0;
        }

        public override void Stop()
        {
            base.Stop();
            // Only the current child is stopped; children already finished keep their completed
            // state.
            if (this._animationList.Count > 0)
                this._animationList[this._currentIndex].Stop();
        }

        public override void Update()
        {
            // Children are not updated while the sequence is paused, so they pause too.
            if (this._isPause || !this._isPlay)
                return;

            //要素が存在しないならなにもせず終了
            if (this._animationList.Count == 0)
            {
                // An empty sequence completes on its first active Update.
                this._isComplete = true;
                return;
            }

            //再生開始前なら再生を開始する
            if (!this._animationList[this._currentIndex].IsPlay())
            {
                // Starts a child the first time it is reached, and again after a loop. A finished
                // child reports it is not playing, so when the index returns to 0 the first child
                // is played afresh.
                this._animationList[this._currentIndex].Play(PlayMode.Once);
            }

            //アニメーションの更新
            this._animationList[this._currentIndex].Update();

            //アニメーションが終了したなら
            if (this._animationList[this._currentIndex].IsComplete())
            {
                //それが最後の要素なら自信も終了処理
                if (this._currentIndex == this._animationList.Count - 1)
                {
                    // Once mode ends the sequence. Any other mode rewinds to the first child,
                    // which restarts on the next Update, so a loop adds one frame between passes.
                    if (this._mode == PlayMode.Once)
                    {
                        this._isPlay = false;
                        this._isComplete = true;
                    }
                    else
                    {
                        this._currentIndex = 0;
                    }
                }
                else if(General.Limit(this._currentIndex + 1, 0, this._animationList.Count -1 ))
                {
                    //要素の終了処理
                    this._currentIndex++;
                }
            }
        }
    }
    #endregion

    #region 同時再生アニメーション

    /// <summary>
    /// Plays every child at the same time and completes when all report complete.
    /// </summary>
    public class SpawnAnimation : BaseModuleAnimation
    {
        List<BaseModuleAnimation> _animationList;

        public SpawnAnimation(params BaseModuleAnimation[] animations)
        {
            this._animationList = new List<BaseModuleAnimation>();
            this._animationList.AddRange(animations);
            this._isPlay = this._isComplete = false;
        }

        public override void Play(PlayMode mode = PlayMode.Once)
        {
            base.Play(mode);

            // Starts every child at once, so each begins its count on the same frame.
            foreach (var anim in this._animationList)
                anim.Play(PlayMode.Once);
        }

        public override void Stop()
        {
            base.Stop();

            foreach (var anim in this._animationList)
                anim.Stop();
        }

        public override void Update()
        {
            if (this._isPause || !this._isPlay)
                return;

            //要素が存在しないならなにもせず終了
            if (this._animationList.Count == 0)
            {
                this._isComplete = true;
                return;
            }

            // Starts true and is cleared by any unfinished child, so the spawn completes only when
            // every child has completed on the same pass.
            bool isAllComplete = true;

            //各アニメーションの更新
            foreach (var anim in this._animationList)
            {
                //再生開始しているか？
                if (!anim.IsPlay() && !anim.IsComplete())
                {
                    // A child that has already completed is not restarted, so a short child waits
                    // in its finished state while longer ones run.
                    anim.Play(PlayMode.Once);
                }
                //アニメーションの更新
                anim.Update();

                //終了していないアニメーションがあるかどうか
                if (!anim.IsComplete())
                    isAllComplete = false;
            }

            //全部終了したなら
            if (isAllComplete)
            {
                // Completion does not read _mode, so a SpawnAnimation ends after one pass whatever
                // mode it was played with.
                this._isComplete = true;
                this._isPlay = false;
            }
        }
    }

    #endregion

    #region イベントアニメーション

    /// <summary>
    /// Runs one callback as a step in a sequence or spawn, then completes at once.
    /// </summary>
    public class EventAnimation : BaseModuleAnimation
    {
        GameObject _sender;
        System.Action<GameObject> _callback;

        public EventAnimation(GameObject sender, System.Action<GameObject> callback)
        {
            this._sender = sender;
            this._callback = callback;
            this._isPlay = this._isComplete = false;
        }

        /// <summary>
        /// Replaces the target and callback without touching the flags, so it can be reused before
        /// the next Play.
        /// </summary>
        public void ResetParameter(GameObject sender, System.Action<GameObject> callback)
        {
            this._sender = sender;
            this._callback = callback;
        }

        public override void Update()
        {
            if (this._isPause || !this._isPlay)
                return;

            // Runs on the first Update after Play that is not paused, passing the stored sender.
            this._callback(this._sender);

            this._isPlay = false;
            this._isComplete = true;
        }
    }

    #endregion

    #region 基底アニメーションクラス(変化量を持つ)

    /// <summary>
    /// Base for timed animations. IsComplete is taken from the counter, not from _isComplete, so a
    /// duration of 0 reports complete even before Play, and Stop does not clear completion.
    /// </summary>
    public abstract class BaseAnimation : BaseModuleAnimation
    {
        protected GameObject _actor; //行動対象
        protected Transform _transform;
        /// <summary>
        /// Counts seconds from 0 up to _time. Update passes the frame time as the step, so the
        /// counter clamps exactly to _time on the last frame.
        /// </summary>
        protected Counter<float> _counter;
        protected float _time;
        protected AnimationCurve.EaseType _easeType;
        /// <summary>
        /// Interpolator chosen from _easeType; this class only stores it, and subclasses that ease
        /// values can read it.
        /// </summary>
        protected Interpolator _interpolator;

        public BaseAnimation(GameObject actor, float time, AnimationCurve.EaseType easeType)
        {
            this._actor = actor;
            this._transform = actor.transform;
            this._time = time;
            this._easeType = easeType;
            this._interpolator = AnimationCurve.GetInterpolator(easeType);
            // The step given here is replaced on each Update by the current frame time.
            this._counter = new Counter<float>(0, this._time, Time.deltaTime, new CustomOperatorF());
        }

        protected void ResetParameter(GameObject actor, float time, AnimationCurve.EaseType easeType)
        {
            this._actor = actor;
            this._transform = actor.transform;
            this._time = time;
            this._easeType = easeType;
            this._interpolator = AnimationCurve.GetInterpolator(easeType);
            // Reuses the existing counter with a step of 0. This is safe because Update always
            // supplies a fresh step.
            this._counter.Initialize(0, time, 0f);
        }

        /// <summary>
        /// 終了していればtrueを返す
        /// </summary>
        public override bool IsComplete() { return this._counter.isEnd; }

        /// <summary>
        /// Hook for subclasses to record their starting state. Play calls it after the counter has
        /// been rewound.
        /// </summary>
        protected virtual void Initialize() { }

        /// <summary>
        /// 再生
        /// </summary>
        public override void Play(PlayMode mode = PlayMode.Once)
        {
            base.Play(mode);
            // Rewinds before Initialize runs, so a subclass that reads the counter sees 0.
            this._counter.GoToStart();
            Initialize();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            if (this._isPause || !this._isPlay)
                return;

            // With _time 1.0 and frames of 0.4 seconds the counter reads 0.4, then 0.8, then 1.2,
            // which is clamped to 1.0, so the animation ends on the third Update.
            this._counter.Update(Time.deltaTime);

            //カウンターが終了したら再生終了とする
            if (this._counter.isEnd)
                this._isPlay = false;
        }
    }
    #endregion

    #region 再生を待機するアニメーション

    /// <summary>
    /// Waits for the given number of seconds and does nothing else; the linear ease is only there
    /// to satisfy the base constructor.
    /// </summary>
    public class WaitAnimation : BaseAnimation
    {
        public WaitAnimation(GameObject actor, float time)
            : base(actor, time, AnimationCurve.EaseType.Linear)
        {
        }

        /// <summary>
        /// Lets a pooled or reused wait change its actor and duration before the next Play.
        /// </summary>
        public void ResetParameter(GameObject actor, float time)
        {
            ResetParameter(actor, time, AnimationCurve.EaseType.Linear);
        }

    }
#endregion
}
