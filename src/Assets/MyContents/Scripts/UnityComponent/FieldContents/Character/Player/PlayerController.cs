/*
 * Drives the player ship. FixedUpdate turns touch drag into movement that is capped and clamped to
 * the screen bounds, and the firing loop comes from ShooterController. A hit in OnTriggerEnter2D
 * sets the animator's IsInvincible flag and IsDead trigger, then plays the burst sound and
 * particle. ReturnStateMachine calls Dead when its animator state is entered and Restart when the
 * state exits. Dead stops input and firing, counts the death and runs a slow-motion post effect,
 * and Restart undoes those settings. BombController sets and clears the bomb flag held here, and
 * the time-scale changes in this class leave a scale of 0 untouched.
 */
using TeldaRel.View;
using UnityEngine;
using System.Collections;
using Jalraren.Game.Field.Status;
using Jalraren.Game.Field.Effect;
using TeldaRel.Collections;
using Jalraren.Lib.Components.Sound;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Field.Character.Player
{
    /// <summary>
    /// プレイヤー制御クラス
    /// </summary>
    public class PlayerController : ShooterController
    {
        [SerializeField]
        private ParticleSystem _burstParticleOrigin;

        /// <summary>
        /// A private copy made in Awake, reused for every hit by moving it and replaying it.
        /// </summary>
        private ParticleSystem _burstParticle;

        [SerializeField]
        private PlayerStatus _status = new PlayerStatus();

        private UGScreenTouch       _touch;
        private PostEffectAnimator  _postEffect;

        [SerializeField]
        private float _maxToutchSensitivity = 30f;

        /// <summary>
        /// Cleared by Dead and set again by Restart. It gates movement and CanUseBomb.
        /// </summary>
        private bool _canInputControl = true;
        public bool CanInputControl => _canInputControl;

        private bool _isUsingBomb;

        public PlayerStatus Status => _status;

        protected override void SetStatus() { _baseStatus = _status; }

        protected override void Awake()
        {
            base.Awake();

            transform.localPosition = GameConst.PlayerInitPosition;

            // The copy is whitened on its root and on every child system, because
            // GetComponentsInChildren includes the root. It is then kept inactive until a hit.
            var burstParticle = GameObject.Instantiate(_burstParticleOrigin.gameObject);
            burstParticle.transform.Identity();
            _burstParticle = burstParticle.GetComponent<ParticleSystem>();

            _burstParticle.startColor = Color.white;
            var particles
                = _burstParticle.GetComponentsInChildren<ParticleSystem>(true);
            foreach(var particle in particles)
            {
                particle.startColor = Color.white;
            }

            burstParticle.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();

            // Both lookups must succeed. FixedUpdate reads _touch, and the death coroutine plays
            // effects on the PostEffectAnimator of the object tagged MainScreen.
            _touch = FindObjectOfType(typeof(UGScreenTouch)) as UGScreenTouch;
            _postEffect
                = GameObject.FindGameObjectWithTag("MainScreen").GetComponent<PostEffectAnimator>();
        }

        protected override void Update()
        {
            base.Update();
            Status.Update();
        }

        protected override void FixedUpdate()
        {
            if(_canInputControl)
            {
                // The touch amount is capped by _maxToutchSensitivity, so 45 becomes 30, and the
                // result scales the drag direction into this step's velocity.
                var speed = Mathf.Min(_touch.amount, _maxToutchSensitivity);
                _moveVeloctiy = _touch.deltaDirection * speed;
                Move();
            }
        }

        /// <summary>
        /// Clamps pos in place to x in [-296, 296] and y in [-394, 544]. These are half-extents of
        /// 320 and 568, less a 24 margin, plus an extra 150 at the bottom. For example, (310, -500)
        /// becomes (296, -394) and the method returns true, though Move ignores the return value.
        /// </summary>
        private bool ScreenAdjust(ref Vector3 pos)
        {
            var isAdjusted = false;

            var width = 24f;
            var height = 24f;

            if(pos.x + width > 320f)
            {
                pos.x = 320f - width;
                isAdjusted = true;
            }

            if(pos.x - width < -320f)
            {
                pos.x = -320f + width;
                isAdjusted = true;
            }

            if(pos.y + height > 568f)
            {
                pos.y = 568f - height;
                isAdjusted = true;
            }

            const int POSY_ADJUSTMENT = 150;
            if(pos.y - height - POSY_ADJUSTMENT < -568f)
            {
                pos.y = -568f + height + POSY_ADJUSTMENT;
                isAdjusted = true;
            }

            return isAdjusted;
        }

        protected override void Move()
        {
            var pos = transform.localPosition + _moveVeloctiy;
            ScreenAdjust(ref pos);

            _rigidbody.MovePosition(pos);
        }

        /// <summary>
        /// Called from ReturnStateMachine.OnStateEnter. Each call adds one to DeadCount.
        /// </summary>
        public void Dead()
        {
            _canInputControl = false;

            _rigidbody.velocity = Vector3.zero;
            // With an interval of 10000, ShooterController.Shot keeps counting instead of firing
            // until Restart sets the interval back.
            ShotIntervalTime    = 10000;

            Singleton<GameStatus>.Instance.Result.DeadCount.Value++;

            StartCoroutine(_playPlayerDeadEffect());
        }

        /// <summary>
        /// Restores normal speed after the death slow-motion, but leaves a paused scale of 0 alone.
        /// </summary>
        private void ResetPosition()
        {
            transform.localPosition = GameConst.PlayerInitPosition;
            if(Time.timeScale != 0)
            {
                Time.timeScale = 1.0f;
            }

            GameAudioManager.Instance.SetVolume("ChannelBattleBGM", 0.7f);
        }

        /// <summary>
        /// Undoes Dead: it restores the position, time scale, BGM volume, input and a firing
        /// interval of 0.034. It restarts the looping shot sound unless the battle is stopped.
        /// </summary>
        public void Restart()
        {
            ResetPosition();
            _canInputControl = true;
            ShotIntervalTime    = 0.034f;
            if(!Singleton<GameStatus>.Instance.Result.IsStopBattle)
            {
                GameAudioManager.Instance.PlaySE("player_bullet_1", true);
            }
        }

        /// <summary>1体の敵発射物にヒットした時に呼ばれるメソッド</summary>
        /// <param name="opponent">ヒットした敵発射物のコライダー</param>
        protected override void OnTriggerEnter2D(Collider2D opponent)
        {
            // No hit is taken while status invincibility runs, while the battle is stopped, or
            // while the IsInvincible PlayerPrefs value is 1.
            if(Status.IsInvincible() || Singleton<GameStatus>.Instance.Result.IsStopBattle || PlayerPrefs.GetInt("IsInvincible") == 1)
            {
                return;
            }

            var status = opponent.GetComponent<CharacterObjectController>().BaseStatus;
            // Layers 13 and 15 start the death animation. The sound and particle steps after the
            // switch run for every contact that passes the guard, whatever its layer.
            switch(opponent.gameObject.layer)
            {
                case 13:     // 敵ながらダメージ
                case 15: // 敵バレットにあたったらダメージ
                    _animator.SetBool("IsInvincible", true);
                    _animator.SetTrigger("IsDead");
                    break;
            }

            GameAudioManager.Instance.SetVolume("ChannelBattleBGM", 0.3f);
            GameAudioManager.Instance.StopSE("player_bullet_1");
            GameAudioManager.Instance.PlaySE("player_burst_1", false);
            _burstParticle.gameObject.SetActive(true);
            _burstParticle.transform.position
                = new Vector3(transform.position.x, transform.position.y, -1);
            _burstParticle.Play();
        }

        public bool IsUsingBomb
        {
            get
            {
                return _isUsingBomb;
            }

            set
            {
                _isUsingBomb = value;
            }
        }

        public bool CanUseBomb()
        {
            // All four conditions must hold: no bomb active, battle running, at least one bomb
            // left and input enabled. A dead player therefore cannot bomb.
            return !_isUsingBomb
                && !Singleton<GameStatus>.Instance.Result.IsStopBattle
                && Singleton<GameStatus>.Instance.Result.BombsLeft.Value > 0
                && _canInputControl;
        }

        /// <summary>
        /// Grants invincibility first so hits during the effect are ignored. It then slows time to
        /// 0.1 for 0.05 scaled seconds, about 0.5 real seconds, and then to 0.3. That slower speed
        /// lasts until Restart calls ResetPosition.
        /// </summary>
        private IEnumerator _playPlayerDeadEffect()
        {
            // 暫定で、プレイヤーがリスポーンしたあとに無敵状態にする。
            Status.SetInvincible(7);

            _postEffect.Play("PlayerDeadPreEffect");

            if(Time.timeScale != 0)
            {
                Time.timeScale = 0.1f;
            }

            yield return new WaitForSeconds(0.05f);

            if(Time.timeScale != 0)
            {
                Time.timeScale = 0.3f;
            }

            _postEffect.Play("PlayerDead");

            yield return null;
        }
    }
}
