/*
 * Wraps one instantiated GameObject and its Animator, so that callers can create it from a
 * resource path or an existing object, place it, play named states and read playback progress in
 * frames. Every other member checks _object or _animator for null, so they do nothing until a
 * Create call has succeeded. Frames are converted to and from seconds with
 * Application.targetFrameRate. All state queries go through GetAnimatorStateInfo, which reads the
 * state being entered while a transition is under way. Animation event callbacks go to an
 * AnimationEventDitector component on the same object when one exists.
 */
using UnityEngine;
using Jalraren.Lib.Interfaces;
using Jalraren.Lib.Utility;
using Jalraren.Lib.Components;

namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// 汎用的なアニメーション
    /// </summary>
    public class BaseAnimator 
    {
        /// <summary>
        /// Nothing in this class assigns it, so every query and every Play uses layer 0.
        /// </summary>
        private int _layerIndex;            //レイヤーの番号
        private GameObject _object;
        private Animator _animator;
        private AnimationEventDitector _animationEventDetector;
        public BaseAnimator ()
        {
        }

        /// <summary>
        /// アニメーションしてくれるオブジェクトを作成し生成
        /// </summary>
        public bool Create( string path)
        {
            // A missing prefab leaves _object null, and the method logs an error and returns
            // false.
            var prefab = SingletonMonoBehaviour<ResourceManager>.Instance.Load<GameObject>( path);
            _object = (prefab == null) ? null : GameObject.Instantiate(prefab);

            if( _object == null) {
                DebugEx.LogError("error:not found path "+path);
                return false;
            }
            _animator = _object.GetComponent<Animator>();
            // Either component may be absent. The methods that use them check for null and then do
            // nothing.
            _animationEventDetector =  _object.GetComponent<AnimationEventDitector>();

            return true;
        }

        /// <summary>
        /// プレファブから作る場合
        /// </summary>
        public bool Create( GameObject go)
        {
            // Any earlier instance is not destroyed here; call Destroy first to release it.
            _object = GameObject.Instantiate(go);
            _animator = _object.GetComponent<Animator>();
            _animationEventDetector =  _object.GetComponent<AnimationEventDitector>();

            return true;
        }

        public void Destroy() {
            if(_object != null) {
                GameObject.Destroy(_object);
            }
        }
        
        public bool IsActive() {
            return _object != null && _object.activeSelf;
        }
        public void SetActive (bool Active) {
            if(_object != null) {
                _object.SetActive(Active);
            }
        }
        public void SetPosition( Vector3 position) {
            if(_object != null) {
                _object.transform.localPosition = position;
            }
        }
        public void SetRotation( Quaternion quaternion) {
            if(_object != null) {
                _object.transform.localRotation = quaternion;
            }
        }
        public void SetScale( Vector3 scale) {
            if(_object != null) {
                _object.transform.localScale = scale;
            }
        }

        public int GetFrame() {
            if(_animator != null) {
                AnimatorStateInfo stateInfo = GetAnimatorStateInfo(_animator, _layerIndex);
                // Length in whole frames, rounded up. A 2 second state at 30 fps gives 60 frames.
                int frame = Mathf.CeilToInt(stateInfo.length * Application.targetFrameRate);
                // normalizedTime keeps growing across loops, so only its fractional part is used.
                // A value of 1.25 on that 60 frame state gives frame 15.
                float normalize = stateInfo.normalizedTime - (int)stateInfo.normalizedTime;
                return (int)(frame * normalize);
            }
            return 0;
        }
        public int GetEndFrame() {
            if(_animator != null) {
                AnimatorStateInfo stateInfo = GetAnimatorStateInfo(_animator, _layerIndex);
                return Mathf.CeilToInt(stateInfo.length * Application.targetFrameRate);
            }
            return 0;
        }
        public bool IsLoopAnimation() {
            if(_animator != null) {
                return GetAnimatorStateInfo(_animator, _layerIndex).loop;
            }
            return false;
        }
        /// <summary>
        /// アニメーション再生
        /// name : アニメーション名
        /// beginFrame 
        /// speed : 再生スピード 0以上指定がある場合はスピードが変更
        /// </summary>
        public bool Play( string name, PlayAnimationType type, int beginFrame = 0, float speed = -1.0f) {
            if( _animator == null) {
                DebugEx.LogError("not fournd animation:"+name);
                return false;
            }
            //今再生しているアニメーションと一緒なら何もしない
            AnimatorStateInfo old = GetAnimatorStateInfo(_animator, _layerIndex);

            // NotReplay skips the call when the state already playing or being entered has this
            // name; other types restart it.
            if( type == PlayAnimationType.NotReplay && old.IsName(name)) {
                return false;
            }
            // The object is activated before playing, so Play also shows a hidden animation.
            _object.SetActive(true);//再生をするときはアクティブを上げます

            //スピードの指定がある場合
            if(speed >= 0.0f) {
                // A negative speed, the default, keeps the Animator's current speed. A speed that
                // is set stays in effect for later Play calls.
                _animator.speed = speed;
            }

            float beginTime = 0.0f;
            if(beginFrame > 0.0f) {
                // Start frame to seconds for PlayInFixedTime. Frame 15 at 30 fps starts 0.5
                // seconds in.
                beginTime = (float)beginFrame / Application.targetFrameRate;
            }
            _animator.PlayInFixedTime(name, _layerIndex, beginTime );

            return true;
        }

        /// <summary>
        /// 整数型の通知
        /// </summary>
        public void SetIntEventHandler( AnimationEventDitector.OnIntEventHandler handler) {
            if(_animationEventDetector != null) {
                // Assignment replaces any previous handler instead of adding to it. The same holds
                // for the other three setters.
                _animationEventDetector.onIntEvent = handler;
            }
        }
        /// <summary>
        /// 小数の通知
        /// </summary>
        public void SetFloatEventHandler( AnimationEventDitector.OnFloatEventHandler handler) {
            if(_animationEventDetector != null) {
                _animationEventDetector.onFloatEvent = handler;
            }
        }
        /// <summary>
        /// 文字列の通知
        /// </summary>
        public void SetStringEventHandler( AnimationEventDitector.OnStringEventHandler handler) {
            if(_animationEventDetector != null) {
                _animationEventDetector.onStringEvent = handler;
            }
        }

        /// <summary>
        /// オブジェクト型の通知
        /// </summary>
        public void SetObjectEventHandler( AnimationEventDitector.OnObjectEventHandler handler) {
            if(_animationEventDetector != null) {
                _animationEventDetector.onObjectEvent = handler;
            }
        }

        void Update() {
        }

        public static AnimatorStateInfo GetAnimatorStateInfo( Animator animator, int index){
            AnimatorStateInfo stateInfo;
            // During a transition the state being entered is reported, so frame and loop queries
            // describe the new state at once.
            if(animator.IsInTransition(index)){
                stateInfo = animator.GetNextAnimatorStateInfo(index);
            }else{
                stateInfo = animator.GetCurrentAnimatorStateInfo(index);
            }
            return stateInfo;
        }
    }
}
