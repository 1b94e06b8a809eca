/// <summary>
/// 弾を発射させる器官 キャラたちにアタッチしてください
/// </summary>

using System.Linq;
using System.Collections.Generic;
using Jalraren.Game.Utility;
using Jalraren.Game.Common;
using Jalraren.Lib.Utility;
using Jalraren.Game.Field.Character.Bullet;
using UnityEngine.Assertions;
using UnityEngine;

namespace Jalraren.Game.Field.Character
{
    /// <summary>
    /// Shared firing loop for characters. Update alternates a cooldown and a firing phase, Shot
    /// spaces volleys by _shotIntervalTime, and _shot fills each entry of _shotPositions with a
    /// pooled bullet aimed by _shotTarget. Bullets are never destroyed here; inactive ones are
    /// reused.
    /// </summary>
    public class ShooterController : CharacterObjectController
    {
        /// <summary>
        /// In Time mode, Update waits _shotCoolTime before each firing phase. In Animation mode
        /// that wait is skipped.
        /// </summary>
        public enum ShotIntervalType
        {
            Time        = 0,
            Animation   = 1,
        }

        /// <summary>
        /// Unity serializes these fields by numeric value, so changing a number changes what
        /// existing inspector settings select.
        /// </summary>
        public enum ShotTargetType
        {
            Rotation    = 0,
            Player      = 1,
            Position    = 2,
            Default     = 9,
        }

        [SerializeField]
        protected BulletController _bulletOriginal;

        [SerializeField]
        private float _shotIntervalTime;

        /// <summary>
        /// Offsets from this object's position, one bullet per entry in each volley. An empty list
        /// stops Update from firing.
        /// </summary>
        [SerializeField]
        private List<Vector2> _shotPositions    = new List<Vector2>();

        private float _counter;

        [SerializeField]
        protected bool _isShot                  = true;

        /// <summary>
        /// Length of a firing phase in seconds. A value of 0 means the phase never ends.
        /// </summary>
        [SerializeField]
        private float _shotTime;
        private float _counterShotTime;

        [SerializeField]
        private float _shotCoolTime;
        private float _counterCoolTime;

        [SerializeField]
        private ShotTargetType   _shotTarget     = ShotTargetType.Default;

        [SerializeField]
        protected ShotIntervalType _shotInterval
                                                = ShotIntervalType.Time;

        [SerializeField]
        private bool _isShotReverse;

        /// <summary>
        /// Applied only when its alpha is above 0. The default color has alpha 0, so prefab colors
        /// are kept unless a color is set.
        /// </summary>
        private Color               _bulletColor;

        /// <summary>
        /// Found by the name Player in Start and used as the aim point for ShotTargetType.Player.
        /// </summary>
        protected GameObject               _player;

        [SerializeField]
        private GameObject          _rotateObject;

        /// <summary>
        /// Pool of every bullet this shooter created. An entry is free while its GameObject is
        /// inactive.
        /// </summary>
        private List<BulletController> _bullets
                                                = new List<BulletController>();

        public float ShotIntervalTime
        {
            get { return _shotIntervalTime; }
            set { _shotIntervalTime = value; }
        }

        public bool IsShot
        {
            get { return _isShot; }
            set { _isShot = value; }
        }

        public ShotIntervalType ShotInterval
        {
            get { return _shotInterval; }
            set { _shotInterval = value; }
        }

        public ShotTargetType ShotTarget
        {
            get { return _shotTarget; }
            set { _shotTarget = value; }
        }

        public Color BulletColor
        {
            get { return _bulletColor; }
            set { _bulletColor = value; }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Creates one bullet from _bulletOriginal, tints it, makes this shooter its owner and adds
        /// it to the pool. A Rotation target with no _rotateObject is switched to Default here for
        /// good, before Rotation can read the missing object.
        /// </summary>
        private BulletController AddBulletList(bool active = true)
        {
            var bulletObj = GameObject.Instantiate(_bulletOriginal.gameObject);
            var bullet = bulletObj.GetComponent<BulletController>();

            if(_bulletColor.a > 0f)
            {
                bulletObj.GetComponent<SpriteRenderer>().color = _bulletColor;
            }

            bulletObj.SetActive(active);
            bullet.Owner = this;

            // 回転オブジェクトが指定されていなければ、ShotTarget.Rotationを実行しない
            if(_rotateObject == null && _shotTarget == ShotTargetType.Rotation)
            {
                _shotTarget = ShotTargetType.Default;
            }

            _bullets.Add(bullet);
            return bullet;
        }

        protected override void Start()
        {
            base.Start();

            _player = GameObject.Find("Player");
        }

        protected override void Update()
        {
            base.Update();
            // In Time mode with a cooldown of 1 and a shot time of 2, this gives about 1 s of
            // cooldown, then Shot every frame for about 2 s, then one frame that resets both
            // counters before the next cooldown.
            if(_shotPositions.Count > 0 && _isShot)
            {
                if(_shotInterval == ShotIntervalType.Time
                && _counterCoolTime < _shotCoolTime)
                {
                    _counterCoolTime += Time.deltaTime;
                }
                else if(_counterShotTime < _shotTime || _shotTime == 0)
                {
                    Shot();
                    _counterShotTime += Time.deltaTime;
                }
                else
                {
                    _counterShotTime = 0;
                    _counterCoolTime = 0;
                }
            }
        }

        /// <summary>
        /// Fires a volley at once, bypassing the interval, cooldown and phase counters.
        /// </summary>
        public void ManualShot()
        {
            _shot();
        }

        /// <summary>
        /// The counter adds deltaTime only on frames that do not fire. At 60 fps with an interval
        /// of 0.034, it reads about 0, 0.017, 0.033 and 0.05, and fires on the fourth frame.
        /// </summary>
        private void Shot()
        {
            if(_counter < _shotIntervalTime)
            {
                _counter += Time.deltaTime;
            }
            else
            {
                _shot();
                _counter = 0;
            }
        }

        private void _shot()
        {
            // Inactive bullets are reused in pool order, one per shot position, and leftover
            // positions get new bullets. With three positions and one free bullet, the free one
            // takes position 0 and two are created for positions 1 and 2.
            var inactiveBullets = _bullets
                .Where(x => !x.gameObject.activeSelf)
                .ToList();

            var current = 0;
            for(current = 0; current < inactiveBullets.Count; ++current)
            {
                if(current >= _shotPositions.Count)
                {
                    break;
                }

                inactiveBullets[current].gameObject.SetActive(true);
                _setBallistic(inactiveBullets[current], _shotPositions[current]);
            }

            // current ends at the number of positions already filled, so this loop covers only the
            // rest. It does nothing once every position has a reused bullet.
            for(var i = current; i < _shotPositions.Count; ++i)
            {
                var bullet = AddBulletList(true);
                _setBallistic(bullet, _shotPositions[i]);
            }
        }

        private void _setBallistic(BulletController bullet, Vector2 shotPosition)
        {
            bullet.transform.Identity();
            bullet.transform.position = transform.position + new Vector3(shotPosition.x, shotPosition.y);
            // Every volley starts its bullets at zero scale.
            bullet.transform.localScale = Vector3.zero;

            var moveVelocity = Vector3.zero;

            switch(_shotTarget)
            {
                case ShotTargetType.Rotation:
                    // The direction is this object's rotation times the rotate object's rotation,
                    // applied to down, or to up when reversed. The offset is turned by the rotate
                    // object's rotation only.
                    moveVelocity
                        = (gameObject.transform.localRotation
                        * _rotateObject.transform.localRotation
                        * (!_isShotReverse ? Vector3.down : Vector3.up));

                    shotPosition
                        = _rotateObject.transform.localRotation
                        * shotPosition;

                    bullet.transform.position
                        = transform.position + new Vector3(shotPosition.x, shotPosition.y);

                    // The sprite angle is the direction's angle plus 90 degrees. Straight down,
                    // atan2(-1, 0) = -90, gives 0.
                    bullet.transform.localEulerAngles
                        = new Vector3(0, 0, Mathf.Atan2(
                            moveVelocity.y, moveVelocity.x)
                            * Mathf.Rad2Deg + 90);
                    break;

                case ShotTargetType.Player:
                    // A unit vector from the bullet's spawn point to the player's current
                    // position. The bullet's rotation is left at identity.
                    moveVelocity
                        = (_player.transform.position
                        - bullet.transform.position)
                        .normalized;
                    break;

                case ShotTargetType.Position:
                    // Mostly downward with a random sideways part. The vector is not normalized,
                    // so its length runs from 1 to about 1.024. For x = 0.22, the angle is about
                    // -77.6 + 90 = 12.4 degrees.
                    moveVelocity = new Vector3(Random.Range(-0.22f, 0.22f), -1, 0);
                    bullet.transform.localEulerAngles
                        = new Vector3(0, 0, Mathf.Atan2(
                            moveVelocity.y, moveVelocity.x)
                            * Mathf.Rad2Deg + 90);
                    break;

                case ShotTargetType.Default:
                    // Keeps whatever direction the bullet already has, which for a reused bullet
                    // is the one from its last volley.
                    moveVelocity = bullet.MoveDirection;
                    break;
            }

            bullet.MoveDirection = moveVelocity;
        }
    }
}
