/*
 * A screen-clearing bomb that stays inactive until Bomb is called. Bomb checks the player's
 * CanUseBomb, marks the player as bombing, lowers the battle BGM, shows this object at the
 * player's position and starts a short time-scale pulse. While active, Update sizes the circle
 * collider to the sprite and OnTriggerEnter2D removes objects on layer 15. When every child
 * EasyAnimationController reports complete, Update restores the audio, clears the player's
 * IsUsingBomb flag and deactivates the object, so the flag and this object's active state change
 * together.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Jalraren.Game.Common;
using Jalraren.Game.Field.Character.Bullet;
using Jalraren.Game.Field.Status;
using Jalraren.Lib.Components.Sound;
using Jalraren.Lib.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.Field.Character.Player
{
    public class BombController : CharacterObjectController
    {
        [SerializeField]
        private SpriteRenderer _sprite;

        [SerializeField]
        private CharacterStatus _status = new CharacterStatus();

        private PlayerController                _player;
        private List<EasyAnimationController>   _animationList;
        /// <summary>
        /// Read once in Start from PlayerPrefs. GetInt returns 0 for a missing key, so bombs are
        /// consumed unless the stored value is exactly 1.
        /// </summary>
        private bool                            isNotDecreaseBomb;

        public CharacterStatus Status => _status;

        protected override void SetStatus() { _baseStatus = _status; }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            // Collected with includeInactive true, so animations on inactive children are polled
            // too. If none are found, All returns true on the empty list and the first active
            // Update ends the bomb at once.
            _animationList = GetComponentsInChildren<EasyAnimationController>(true).ToList();
            isNotDecreaseBomb = PlayerPrefs.GetInt("IsNotDecreaseBomb") == 1;

            if(_player == null)
            {
                // Lookup used when no player was assigned. Bomb and Update both dereference
                // _player, so a PlayerController must exist in the scene.
                _player = FindObjectOfType(typeof(PlayerController)) as PlayerController;
            }

            // Deactivated after setup so the bomb stays hidden, and Update does not run until Bomb
            // activates it.
            gameObject.SetActive(false);
        }

        protected override void Update()
        {
            var collider = _collider as CircleCollider2D;
            // The radius follows the sprite every frame: half the sprite rect width times the x
            // scale. For example, a width of 256 and a scale of 0.5 give 64.
            collider.radius
                = _sprite.sprite.rect.width * _sprite.transform.localScale.x * 0.5f;

            // The bomb ends once every child animation is complete. The BGM goes back to 0.7, and
            // the looping shot sound restarts only while the battle is not stopped.
            if (_animationList.All(x => x.IsComplete()))
            {
                if(!Singleton<GameStatus>.Instance.Result.IsStopBattle)
                {
                    GameAudioManager.Instance.SetVolume("ChannelBattleBGM", 0.7f);
                    GameAudioManager.Instance.PlaySE("player_bullet_1", true);
                }

                _player.IsUsingBomb = false;
                // Scale zero and a radius of 100 are the values the next activation starts from,
                // before Update recomputes the radius from the sprite.
                _sprite.transform.localScale
                    = Vector3.zero;
                collider.radius = 100f;
                gameObject.SetActive(false);
            }
        }

        protected override void OnTriggerEnter2D(Collider2D opponent)
        {
            var layerEnemyBullet = 15;
            if(opponent.gameObject.layer == layerEnemyBullet)
            {
                // Colliders on this layer are expected to carry a BulletController. The bullet is
                // deactivated rather than destroyed, which leaves it free for ShooterController's
                // pool to reuse.
                var bullet = opponent.GetComponent<BulletController>();
                bullet.EmitBulletBreakParticle();
                opponent.gameObject.SetActive(false);
            }
        }

        /// <summary>ボンバー発射</summary>
        public void Bomb()
        {
            if(_player.CanUseBomb())
            {
                // Set before anything else so that CanUseBomb refuses a second bomb until Update
                // clears the flag.
                _player.IsUsingBomb = true;
                GameAudioManager.Instance.SetVolume("ChannelBattleBGM", 0.3f);
                GameAudioManager.Instance.PlaySE("player_bomb_1", false);
                // Activated before StartCoroutine, since Unity cannot start a coroutine on an
                // inactive object.
                gameObject.SetActive(true);
                transform.position = _player.transform.position;
                StartCoroutine(_bombSlow());

                if(!isNotDecreaseBomb)
                {
                    Singleton<GameStatus>.Instance.Result.BombsLeft.Value--;
                }
            }
        }

        /// <summary>
        /// WaitForSeconds counts scaled time. Starting from a scale of 1, the steps last about 0.2
        /// s, then 0.5 s (0.05 scaled at 0.1), then 0.025 s (0.05 scaled at 2). Each change is
        /// skipped when the time scale is 0, so a pause is left in place.
        /// </summary>
        private IEnumerator _bombSlow()
        {
            yield return new WaitForSeconds(0.2f);
            if(Time.timeScale != 0)
            {
                Time.timeScale = 0.1f;
            }

            yield return new WaitForSeconds(0.05f);
            if(Time.timeScale != 0)
            {
                Time.timeScale = 2f;
            }

            yield return new WaitForSeconds(0.05f);
            if(Time.timeScale != 0)
            {
                Time.timeScale = 1f;
            }
        }
    }
}
