/*
 * Drives one enemy in a Unity shooter: EnemyController picks its parent, builds hit-blink and
 * particle effects in Awake, and in Start queues the path animations it plays in turn. Update
 * steps those animations and, for bosses, the switch to a second form; collisions lower life and
 * end in a burst and deactivation. EnemyGroupController spawns child copies and steers their
 * rigidbodies as a flock toward a point set by the player. EnemyPartController adds itself to a
 * core's partList in Start, and the core counts those parts to leave its first form. The shared
 * GameStatus singleton takes score and clear state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using Jalraren.Lib.Utility;
using Jalraren.Lib.Components.Sound;
using Jalraren.Game.Field.Status;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Game.Field.Effect;

namespace Jalraren.Game.Field.Character.Enemy {
    public class EnemyController : ShooterController {

        //----------------------------------------------------------------
        //---enum
        //----------------------------------------------------------------
        public enum InitialPositionType {
            /// <summary>
            /// Of these values, only Left and Right are tested directly, by the group spawner; the
            /// full value is passed to EnemyTransformAnimation.
            /// </summary>
            Left  = 1,
            Right = 2,
            Center= 3,

            Random    = 8,
            FullRandom= 9
        }

        /// <summary>
        /// Passed to EnemyTransformAnimation to build the path; Update also tests Chase to rebuild
        /// each segment toward the player.
        /// </summary>
        public enum MoveRootType {
            Chase        = 0,
            Zigzag       = 1,
            Meandering   = 2,
            Circle       = 3,
            Square       = 4,
            Ellipse      = 5,
            Boid         = 6,
            Pendulum     = 7
        }

        /// <summary>
        /// アニメーションのオンオフ
        /// </summary>
        [SerializeField] private bool  _isMoveAnimation = true;
        public bool  IsMoveAnimation
        {
            get { return _isMoveAnimation; }
            set { _isMoveAnimation = value; }
        }
 
        /// <summary>
        /// スコア
        /// </summary>
        public XorCipherInt Score { get; set; }
        
        /// <summary>
        /// 移動前の待機時間
        /// </summary>
        [SerializeField] protected float  _moveDelay;
        public float  MoveDelay
        {
            get { return _moveDelay; }
            set { _moveDelay = value; }
        }
 
        /// <summary>
        /// 移動速度
        /// </summary>
        [SerializeField] protected float  _moveSpeed = 1f;
        public float  MoveSpeed
        {
            get { return _moveSpeed; }
            set { _moveSpeed = value; }
        }
 
        /// <summary>
        /// 発生
        /// </summdary>
        [SerializeField] protected InitialPositionType  _initialPosition;
        public InitialPositionType  InitialPosition
        {
            get { return _initialPosition; }
            set { _initialPosition = value; }
        }
 
        /// <summary>
        /// 移動ルート
        /// </summdary>
        [SerializeField] protected MoveRootType  _moveRoot;
        public MoveRootType  MoveRoot
        {
            get { return _moveRoot; }
            set { _moveRoot = value; }
        }

        /// <summary>
        /// Picks the clip "enemy_burst_N" played on death: 1 goes through PlaySEInterval with 0.04,
        /// and 2 to 4 through PlaySE.
        /// </summary>
        [Range(1, 4)] public int _burstSE = 1;

        [SerializeField] private EnemyStatus _status = new EnemyStatus();
        public EnemyStatus  Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Points the base class's status at this enemy's own EnemyStatus, so base members such as
        /// IsDead read the life that OnTriggerEnter2D lowers.
        /// </summary>
        protected override void SetStatus()
        {
            _baseStatus = _status;
        }

        /// <summary>
        /// ボスのパーツリスト
        /// </summary>
        public List<EnemyPartController>  partList = new List<EnemyPartController>();



        /// <summary>
        /// Static and so shared by every enemy: the "Enemies" object is looked up once, by the
        /// first enemy with no _parent, then reused.
        /// </summary>
        private static Transform _defaultParent;

        [SerializeField] private ParticleSystem _burstParticleOrigin;
        [SerializeField] private ParticleSystem _hitParticleOrigin;
        [SerializeField] private SpriteRenderer _distortionOrigin;
        [SerializeField] private ParticleSystem _hitBombParticleOrigin;
        [SerializeField] private bool  _isResistBomb;
        [SerializeField] private bool  _isDistortionAnimation;
        private GameObject _distortionSprite;
        private ParticleSystem _burstParticle;
        private ParticleSystem _hitParticle;
        private ParticleSystem _hitBombParticle;

        private EnemyTransformAnimation _enemyTransformAnimation;
        private List<BaseModuleAnimation> _transformAnimationList;
        private BaseModuleAnimation _transformAnimation;

        private bool _isSecondForm;
        private bool _isFinishedFirstAttack;

        private SequenceAnimation colorBlink;
        private SequenceAnimation colorBlinkBomb;

        private PostEffectAnimator _postEffect;

        private Text _hudEnemyID;
        private Text _hudLife;

        [SerializeField] private bool _isBoss;
        protected GameObject _boidChild;
        public GameObject  BoidChild
        {
            get { return _boidChild; }
            set { _boidChild = value; }
        }
 
        protected int _boidNum;
        public int  BoidNum
        {
            get { return _boidNum; }
            set { _boidNum = value; }
        }
 
        protected override void Awake() {
            base.Awake();

            // Score starts as a fresh instance here; EnemyGroupController later gives its spawned
            // children this object.
            Score = new XorCipherInt();

            if (_parent == null) {
                if (_defaultParent == null) _defaultParent = GameObject.Find("Enemies").transform;
                transform.SetParent(_defaultParent);
            } else {
                transform.SetParent(_parent);
            }

            // Four steps of 0.01 each, white to red to black to red and back to white, played as
            // one sequence on each hit by a layer-14 collider.
            ColorFromToAnimation colorBlink00 = new ColorFromToAnimation(
                gameObject, Color.white, Color.red, 0.01f, AnimationCurve.EaseType.Linear);
            ColorFromToAnimation colorBlink01 = new ColorFromToAnimation(
                gameObject, Color.red, Color.black, 0.01f, AnimationCurve.EaseType.Linear);
            ColorFromToAnimation colorBlink02 = new ColorFromToAnimation(
                gameObject, Color.black, Color.red, 0.01f, AnimationCurve.EaseType.Linear);
            ColorFromToAnimation colorBlink03 = new ColorFromToAnimation(
                gameObject, Color.red, Color.white, 0.01f, AnimationCurve.EaseType.Linear);
            colorBlink = new SequenceAnimation(new BaseModuleAnimation[]{
                colorBlink00, colorBlink01, colorBlink02, colorBlink03});

            List<BaseModuleAnimation> colorBlinkList = new List<BaseModuleAnimation>();
            // The bomb blink is the blue version of the same four steps, repeated three times to
            // make a twelve-step sequence.
            for (int i = 0; i < 3; i++) {
                ColorFromToAnimation colorBlinkBomb00 = new ColorFromToAnimation(
                    gameObject, Color.white, Color.blue, 0.01f, AnimationCurve.EaseType.Linear);
                ColorFromToAnimation colorBlinkBomb01 = new ColorFromToAnimation(
                    gameObject, Color.blue, Color.black, 0.01f, AnimationCurve.EaseType.Linear);
                ColorFromToAnimation colorBlinkBomb02 = new ColorFromToAnimation(
                    gameObject, Color.black, Color.blue, 0.01f, AnimationCurve.EaseType.Linear);
                ColorFromToAnimation colorBlinkBomb03 = new ColorFromToAnimation(
                    gameObject, Color.blue, Color.white, 0.01f, AnimationCurve.EaseType.Linear);
                colorBlinkList.Add(colorBlinkBomb00);
                colorBlinkList.Add(colorBlinkBomb01);
                colorBlinkList.Add(colorBlinkBomb02);
                colorBlinkList.Add(colorBlinkBomb03);
            }
            colorBlinkBomb = new SequenceAnimation(colorBlinkList.ToArray());

            Transform NormalMaps = null;
            // The distortion copy lives under "NormalMaps", not under the enemy, and stays hidden
            // until _playBurstParticle moves it to the enemy and shows it.
            if (_isDistortionAnimation) {
                NormalMaps = GameObject.Find("NormalMaps").transform;
                _distortionSprite = Instantiate(_distortionOrigin.gameObject);
                _distortionSprite.transform.SetParent(NormalMaps);
                _distortionSprite.SetActive(false);
            }

            // Each enemy owns its own inactive copies of the burst, hit and bomb-hit particles, so
            // several enemies can show effects at once. The random start colour given here is
            // replaced by the HSV colour when the burst plays.
            GameObject effect = Instantiate(_burstParticleOrigin.gameObject);
            effect.transform.Identity();
            _burstParticle = effect.GetComponent<ParticleSystem>();
            _burstParticle.startColor = new Color(UnityEngine.Random.Range(0, 1F), UnityEngine.Random.Range(0, 1F), UnityEngine.Random.Range(0, 1F));
            effect.SetActive(false);
            effect = Instantiate(_hitParticleOrigin.gameObject);
            effect.transform.Identity();
            _hitParticle = effect.GetComponent<ParticleSystem>();
            effect.SetActive(false);
            effect = Instantiate(_hitBombParticleOrigin.gameObject);
            effect.transform.Identity();
            _hitBombParticle = effect.GetComponent<ParticleSystem>();
            effect.SetActive(false);

            // Bullets take the same hue, saturate and value colour that the burst particles use.
            if (_bulletOriginal != null) {
                BulletColor = ColorHSV.FromHsv(this.hue, this.saturate, this.value);
            }
        }

        protected override void Start() {
            base.Start();

            // The enemy is placed at a fixed local start point, then the first path segment plays
            // once. Each later segment is chosen in Update.
            if (_isMoveAnimation) {
                transform.localPosition = new Vector3(0, 2272);

                _enemyTransformAnimation = new EnemyTransformAnimation(_moveDelay, _moveSpeed, _moveRoot, _initialPosition);

                _transformAnimationList = _enemyTransformAnimation.GetAnimationList(gameObject);
                _transformAnimation = _transformAnimationList[0];
                _transformAnimation.Play(PlayMode.Once);
            }

            // Cached for the boss explosion post effects in _playBurstParticle.
            _postEffect = GameObject.FindGameObjectWithTag("MainScreen").GetComponent<PostEffectAnimator>();
        }

        protected override void FixedUpdate() {

            // Path segments advance on the fixed step; Update only checks whether the current one
            // has finished.
            if (_isMoveAnimation) {
                _transformAnimation.Update();
            }
        }

        protected override void Update() {
            base.Update();
            colorBlink.Update();
            colorBlinkBomb.Update();

            // When the stage is cleared, every non-boss enemy still active adds its Score to the
            // result, bursts with the burst SE channel at zero volume, and disappears.
            if (!_isBoss && Singleton<GameStatus>.Instance.Result.IsClear) {
                Singleton<GameStatus>.Instance.Result.Score.Value += Score.Value;

                GameAudioManager.Instance.SetVolume("ChannelEnemyBurstSE", 0.0F);
                _playBurstParticle();
                gameObject.SetActive(false);
            }

            if (_isMoveAnimation) {
                // When a segment ends, the head is dropped only while more than one remains, so
                // the last segment repeats forever. For example, with three segments the enemy
                // plays A, B, then C, C, C and so on.
                if (!_transformAnimation.IsPlay() || _transformAnimation.IsComplete()) {
                    if (_transformAnimationList.Count > 1) {
                        _transformAnimationList.RemoveAt(0);
                        _transformAnimation = _transformAnimationList[0];
                    }

                    // With ShotIntervalType.Animation, a volley fires at each segment boundary; a
                    // boss fires this way only in its second form.
                    if (_shotInterval == ShotIntervalType.Animation
                        && (!_isBoss || _isBoss && _isSecondForm)) 
                    {
                        GameAudioManager.Instance.PlaySE("enemy_burst_3", false);
                        ManualShot();
                    }

                    // A Chase enemy ignores the queued segment and builds a new one toward the
                    // player's current position every time, so it keeps following them.
                    if (_moveRoot == MoveRootType.Chase) {
                        _transformAnimation = _enemyTransformAnimation.GetChaseAnimation(gameObject, _player);
                    }
                    _transformAnimation.Play(PlayMode.Once);
                }
            }

            if (_isBoss && !_isSecondForm) {
                // In the first form a boss fires a single volley, the first time it is found on
                // screen.
                if (!_isFinishedFirstAttack) {
                    if (IsInScreen()) {
                        GameAudioManager.Instance.PlaySE("enemy_burst_3", false);
                        ManualShot();
                        _isFinishedFirstAttack = true;
                    }
                }

                // 第2形態へ移行の条件を↓に変更
                // 第1~3PartごとのCoreが死んだら
                int deadCoreCount = 0;
                // A part counts once its BaseStatus reports death. With an empty partList both
                // counts are zero, so the boss enters the second form at once. The switch is never
                // undone, and it sets the shot interval to 0.1.
                foreach (EnemyPartController part in partList) {
                    if (part.BaseStatus.IsDead()) deadCoreCount++;
                }
                if (deadCoreCount == partList.Count) {
                    _isSecondForm = true;
                    ShotIntervalTime = 0.1f;
                }
            }
        }

        // 弾と接触したら弾（自機）から情報をもらい、ステータスを変化させる
        protected override void OnTriggerEnter2D(Collider2D opponent) {
            // Hits are ignored while the enemy is off screen or the battle is stopped, and
            // colliders on layer 12 never reach the status check.
            if (!IsInScreen()) return;
            if (Singleton<GameStatus>.Instance.Result.IsStopBattle) return;

            if (opponent.gameObject.layer == 12) 
                { return; }

            // The opponent must carry a CharacterObjectController; its Atk is the damage dealt.
            CharacterStatus bulletStatus = opponent.GetComponent<CharacterObjectController>().BaseStatus;
            switch (opponent.gameObject.layer) {
                // A layer-14 hitter blinks red, deals full Atk and is deactivated on contact.
                case 14:
                    colorBlink.Stop();
                    colorBlink.Play(PlayMode.Once);
                    _status.ReduceLife(bulletStatus.Atk);
                    opponent.gameObject.SetActive(false);
                    break;
                // A layer-16 hitter blinks blue and stays active. With _isResistBomb only a
                // seventh of its Atk applies, so an Atk of 70 deals 10.
                case 16:
                    colorBlinkBomb.Stop();
                    colorBlinkBomb.Play(PlayMode.Once);
                    _status.ReduceLife(_isResistBomb ? bulletStatus.Atk / 7 : bulletStatus.Atk);
                    break;
            }

            // Any hit on a layer not handled above deals no damage, but still reaches this check.
            if (_baseStatus.IsDead()) {
                // 爆発したら破裂パーティクル生成
                int score = Score.Value;
                Singleton<GameStatus>.Instance.Result.Score.Value += score;
                // A dead boss marks the stage cleared. That flag makes every other non-boss enemy
                // flush its score and burst in its own Update.
                if (_isBoss) {
                    Singleton<GameStatus>.Instance.Result.IsClear = true;
                    GameAudioManager.Instance.StopCurrentBGM();
                    // 強制的に自機の弾のSEを停止する
                    GameAudioManager.Instance.StopSE("player_bullet_1");
                }
                // A kill by a layer-16 hitter passes false, so a non-boss burst plays no sound.
                _playBurstParticle(opponent.gameObject.layer == 14);
                gameObject.SetActive(false);

            } else {
                // 通常弾で被弾時にパーティクル生成
                if (opponent.gameObject.layer == 14) {
                    GameAudioManager.Instance.PlaySEInterval("hit_1", 0.11f);
                }
                // The hit particle is tilted from the angle between world up and the direction
                // from the hitter to the enemy, plus 80. A hitter straight below gives an angle of
                // 0, so the rotation is 80 about the back axis. The bomb-hit particle keeps its
                // rotation.
                switch (opponent.gameObject.layer) {
                    case 14:
                        _hitParticle.gameObject.SetActive(true);
                        Vector3 direction = (transform.position - opponent.transform.position);
                        direction.Normalize();
                        float angle = Vector3.Angle(Vector3.up, direction) + 80;  
                        _hitParticle.transform.rotation = Quaternion.AngleAxis(angle, Vector3.back);
                        _hitParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
                        _hitParticle.Play();
                        break;
                    case 16:
                        _hitBombParticle.gameObject.SetActive(true);
                        _hitBombParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
                        _hitBombParticle.Play();
                        break;
                }
            }
        }

        /// <summary>
        /// These HSV values colour both the bullets, set in Awake, and the burst particles, set on
        /// death.
        /// </summary>
        [Range(0, 360)] [Tooltip("色合い")] public int hue = 0;//色合い
        [Range(0, 255)] [Tooltip("彩度")] public int saturate = 128;//彩度
        [Range(0, 255)] [Tooltip("明度")] public int value = 255;//明度



        /// <summary>
        /// Called on death and on stage clear. Bosses always play the burst sound, while other
        /// enemies play it only when isPlaySE is true.
        /// </summary>
        protected void _playBurstParticle(bool isPlaySE = true) {
            if (isPlaySE || _isBoss) {
                if (_burstSE > 1) {
                    GameAudioManager.Instance.PlaySE("enemy_burst_" + _burstSE.ToString(), false);
                } else {
                    GameAudioManager.Instance.PlaySEInterval("enemy_burst_" + _burstSE.ToString(), 0.04f);
                }
            }
            // Restarts the current path segment from its beginning.
            if (_transformAnimation != null) {
                _transformAnimation.Stop();
                _transformAnimation.Play(PlayMode.Once);
            }
            if (_isDistortionAnimation) {
                _distortionSprite.transform.position = transform.position;
                _distortionSprite.SetActive(true);
            }

            // Bosses also start two named post effects on the main screen.
            if (_isBoss) {
                _postEffect.Play(
                new [] {
                    "BossExplosion1",
                    "BossExplosion2",
                });
            }

            Color particleColor = ColorHSV.FromHsv(this.hue, this.saturate, this.value);
            _burstParticle.gameObject.SetActive(true);
            _burstParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
            _burstParticle.startColor = particleColor;
            // Passing true includes inactive child systems, so every nested emitter shares the
            // burst colour.
            foreach (ParticleSystem burstParticleChild in _burstParticle.GetComponentsInChildren<ParticleSystem>(true)) {
                burstParticleChild.startColor = particleColor;
            }
            _burstParticle.Play();
        }
    }




    /// <summary>
    /// Moves a flock of BoidNum copies of BoidChild with Rigidbody2D velocities, in place of path
    /// animations, and dies once every copy is inactive.
    /// </summary>
    public class EnemyGroupController : EnemyController {
        protected GameObject[] _boidChildren;
        [SerializeField] private float _boidTurbulence = 0.8f;
        [SerializeField] private float _boidDistance = 20f;
        private PlayerController _playerController;
        private Vector3 _targetPosition;
        /// <summary>
        /// The point the flock gathers around while the player cannot be controlled.
        /// </summary>
        private Vector3 _initPosition = new Vector3(0, 284, 0);

        protected override void Start() {
            // Children are created before base.Start runs. Each gets the group's Score, a life of
            // 2 and no path animation, so their own Update leaves movement to this controller.
            _boidChildren = new GameObject[BoidNum];
            for(int i = 0; i < BoidNum; i++) {
                _boidChildren[i] = Instantiate(_boidChild);
                EnemyController ec = _boidChildren[i].GetComponent<EnemyController>();
                ec.Score = this.Score;
                ec.BaseStatus.SetLife(2);
                ec.IsMoveAnimation = false;

                float spawnPositionX;
                // Random.Range with int bounds excludes the maximum, so Left spawns at X -290 to
                // -231, Right at 231 to 290, and anything else at -30 to 29. Y is 718 to 767.
                if(_initialPosition == InitialPositionType.Left) {
                    spawnPositionX = -320 + UnityEngine.Random.Range(30, 90);
                } else if(_initialPosition == InitialPositionType.Right) {
                    spawnPositionX =  320 - UnityEngine.Random.Range(30, 90);
                } else {
                    spawnPositionX = UnityEngine.Random.Range(-30, 30);
                }
                _boidChildren[i].transform.position = new Vector3(spawnPositionX, 568 + UnityEngine.Random.Range(150, 200), 0);
            }

            base.Start();
        }

        protected override void Update() {
            base.Update();
            Vector3 center = Vector3.zero;
            int inactiveCount = 0;
            // Sums only the active children. The all-inactive check below returns before dividing,
            // so the count of active children is never zero there.
            foreach(GameObject obj in _boidChildren) {
                if(obj.active) {
                    center += obj.transform.position;
                } else {
                    inactiveCount++;
                }
            }
            if(inactiveCount == _boidChildren.Length) {
                this.Status.SetLife(0);
                gameObject.SetActive(false);
                return;
            }
            if(_playerController == null) {
                _playerController = _player.GetComponent<PlayerController>();
            }

            // The gathering point is the midway between the active children's mean position and
            // the target. For example, a mean of (0,400) and a player at (0,0) give (0,200).
            _targetPosition = _playerController.CanInputControl ? _player.transform.position : _initPosition;
            center = (center / (_boidChildren.Length - inactiveCount) + _targetPosition) / 2f;

            foreach(GameObject child in _boidChildren) {
                Vector2 target = (center - child.transform.position).normalized;
                Vector2 velocity =  child.GetComponent<Rigidbody2D>().velocity;
                // Blends the current heading with the direction to the centre. At the default
                // turbulence of 0.8 the new heading is 80% old and 20% toward the centre,
                // normalised and scaled to _moveSpeed.
                velocity = velocity.normalized * _boidTurbulence + (1 - _boidTurbulence) * target;
                velocity = velocity.normalized;
                velocity *= _moveSpeed;
                Rigidbody2D childRigid = child.GetComponent<Rigidbody2D>();
                childRigid.velocity = velocity;
                Vector3 childPosition = child.transform.position;

                Vector2 distVec = _targetPosition - childPosition;

                // Within six times _boidDistance of the player (120 at the default 20), a child
                // stops flocking. It heads straight at the player with up to 50 units of random
                // offset on each axis.
                if(_playerController.CanInputControl && distVec.magnitude < _boidDistance * 6) {
                    childRigid.velocity = (distVec  + new Vector2(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-50, 50))).normalized * _moveSpeed;
                    continue;
                }

                // Separation: each active neighbour nearer than _boidDistance sets the velocity to
                // the mean of the heading and the away direction, at the current speed. A later
                // close neighbour overwrites the result of an earlier one.
                foreach(GameObject subject in _boidChildren) {
                    if(child == subject || !subject.active) continue;
                    Vector3 subjectPosition = subject.transform.position;
                    Vector2 dist = childPosition - subjectPosition;
                    if(dist.magnitude < _boidDistance) {
                        childRigid.velocity = (velocity.normalized + dist.normalized) / 2 * childRigid.velocity.magnitude;
                    }
                }
            }
        }
    }





    /// <summary>
    /// A boss piece tied to a core EnemyController set in the inspector. It behaves as a normal
    /// enemy but registers itself in the core's partList.
    /// </summary>
    public class EnemyPartController : EnemyController {

        [SerializeField] protected GameObject _core;
        protected EnemyController _coreController;


        protected override void Start() {
            base.Start();
            // Registration happens in Start, so the core counts only parts whose Start has already
            // run.
            _coreController = _core.GetComponent<EnemyController>();
            _coreController.partList.Add(this);
        }

        protected override void Update() {
            base.Update();

            // Coreが爆発したら同時に爆発
            if (_coreController.BaseStatus.IsDead()) {
                gameObject.SetActive(false);
            }
        }
    }
}
