/*
 * Moves a bullet at a velocity of direction times speed through the base Rigidbody2D movement. It
 * plays a scale-in animation each time it is enabled and deactivates the bullet once it leaves the
 * camera view. Every bullet is reparented under a shared "Bullets" object. An optional break
 * particle is instantiated once per bullet, kept inactive, and shown by EmitBulletBreakParticle.
 */
using UnityEngine;
using Jalraren.Game.Field.Status;
using Jalraren.Lib.Components;
using Jalraren.Lib.Utility;
using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;

namespace Jalraren.Game.Field.Character.Bullet
{
	public class BulletController : CharacterObjectController
	{
		/// <summary>
		/// This is shared by all bullets: it is found by name on the first Awake and reused
		/// afterwards, so a "Bullets" object must exist in the scene.
		/// </summary>
		private static Transform parent = null;

		[SerializeField]
		private float _speed = 1000f;
		[SerializeField]
		private Vector3 _moveDirection = Vector3.up;
		[SerializeField]
		private CharacterStatus _status = new CharacterStatus();

		private CharacterObjectController _owner;

		[SerializeField]
		private ParticleSystem _bulletBreakParticleOrigin;
		private ParticleSystem _bulletBreakParticle;

		public CharacterObjectController Owner {
			get {
				return _owner;
			}
			set {
				_owner = value;
			}
		}

		public float Speed
		{
			get{ return _speed; }
			set{ _speed = value; }
		}

		public Vector3 MoveDirection
		{
			get{ return _moveDirection; }
			set{ _moveDirection = value; }
		}

		public CharacterStatus Status
		{
			get{ return _status; }
		}

		protected override void SetStatus()
		{
			// The base Awake calls this before registering the bullet, so _baseStatus points at
			// the serialized per-bullet status instead of a fresh one.
			_baseStatus = _status;
		}

		SequenceAnimation anim;

		/// <summary>
		/// Awake runs before the first OnEnable, so the scale animation also plays on the first
		/// activation, and again on every later re-enable.
		/// </summary>
		protected override void OnEnable()
		{
			if (anim != null)
			{
				anim.Play(Lib.Utility.PlayMode.Once);
			}
		}

		protected override void OnDisable()
		{
			if (anim != null)
			{
				anim.Stop();
			}
		}

		protected override void Awake() {
			base.Awake();

			if(parent == null) {
				parent = GameObject.Find("Bullets").transform;
			}
			transform.SetParent(parent);

			// Bullets on layer 14 stretch from unit scale to 0.3 by 1 over 0.5 s, linearly. Other
			// bullets grow from zero to their authored scale over 0.2 s with OutQuart easing. The
			// start scale is applied at once, so the final size is never shown before the
			// animation runs.
			if(gameObject.layer == 14) {
				var initializeScale = (Vector3)Vector2.one;
				var targetScale = new Vector3(0.3f, 1f);

				this.gameObject.transform.localScale = initializeScale;

				var anim1 = new Lib.Utility.ScaleFromToAnimation(gameObject, initializeScale, targetScale, 0.5f, AnimationCurve.EaseType.Linear);

				anim = new SequenceAnimation(new BaseModuleAnimation[]{ anim1 });
			}
			else {
				var initializeScale = Vector3.zero;
				var targetScale = this.transform.localScale;

				this.gameObject.transform.localScale = initializeScale;

				var scaleAnimation = new Lib.Utility.ScaleFromToAnimation(gameObject, initializeScale, targetScale, 0.2f, AnimationCurve.EaseType.OutQuart);

				anim = new SequenceAnimation(new BaseModuleAnimation[]{ scaleAnimation });
			}

			if(_bulletBreakParticleOrigin != null) {
				// The particle is a sibling under the same parent, not a child. Deactivating the
				// bullet therefore leaves it alone, and local positions in both objects share one
				// space.
				var particle = GameObject.Instantiate(_bulletBreakParticleOrigin.gameObject);
				particle.transform.parent = this.transform.parent;
				particle.transform.Identity();
				particle.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1f);
				_bulletBreakParticle = particle.GetComponent<ParticleSystem>();
				_bulletBreakParticle.startColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

				particle.SetActive(false);
			}
		}

		protected override void Start () {
			base.Start();
		}

		protected override void Update () {
			if(anim != null) {
				anim.Update();
			}

			// Once the bullet is outside the viewport widened by _clipMargin, it is deactivated
			// rather than destroyed.
			if(IsInScreen() == false)
			{
				gameObject.SetActive(false);
			}
		}

		protected override void FixedUpdate()
		{
			// Velocity is recomputed every physics step, so changes to Speed or MoveDirection
			// apply on the next FixedUpdate. The direction is not normalized, so its length scales
			// the speed.
			_moveVeloctiy = _moveDirection * _speed;
			Move();
		}

		protected override void OnTriggerEnter2D (Collider2D opponent)
		{
		}

		public void EmitBulletBreakParticle()
		{
			if(_bulletBreakParticle == null) {
				return;
			}
			// Moves the particle to the bullet's current local position at z = -1. It then copies
			// a white start colour to the particle and all its child systems before playing.
			_bulletBreakParticle.gameObject.SetActive(true);
			_bulletBreakParticle.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1f);
			_bulletBreakParticle.startColor = Color.white;
			var childrenCps = _bulletBreakParticle.GetComponentsInChildren<ParticleSystem>(true);
			foreach(var cp in childrenCps)
			{
				cp.startColor = _bulletBreakParticle.startColor;
			}
			_bulletBreakParticle.Play();
		}
	}
}
