/*
 * Base for field characters that carry a Collider2D and a Rigidbody2D. Awake caches components,
 * lets subclasses choose their status through SetStatus, and registers the object with
 * CharacterObjectControlManager; OnDestroy removes it again. Start finds the main camera that
 * IsInScreen depends on, and Move writes _moveVeloctiy into the rigidbody. The animator helpers do
 * nothing when no Animator is attached.
 */
using UnityEngine;
using Jalraren.Lib.Components;
using Jalraren.Game.Field.Status;
using Jalraren.Game.Manager;
using System.Collections.Generic;
using Jalraren.Game.Field.Character.Bullet;
using Jalraren.Game.Field.Item;
using TeldaRel.Timer.Universal;
using Jalraren.Game.Field.Boss.Action.Card;

namespace Jalraren.Game.Field.Character
{
	[RequireComponent(typeof(Collider2D), typeof(Rigidbody2D))]
	public abstract class CharacterObjectController : MonoBehaviour
	{
		[SerializeField]
		protected Transform _parent;

		[SerializeField]
		protected Vector3 _moveVeloctiy = Vector2.zero;

		protected Camera _camera;
		protected Rigidbody2D _rigidbody;
		protected Collider2D _collider;
		protected Animator _animator;

		protected CharacterStatus _baseStatus;

		[SerializeField]
		protected float _clipMargin;

		public CharacterStatus BaseStatus {
			get {
				return _baseStatus;
			}
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
			// シーンから除去する際に同マネージャーから除去しています
			SingletonMonoBehaviour<CharacterObjectControlManager>.Instance.Remove(this, false);
		}

		protected virtual void SetStatus()
		{
			_baseStatus = new CharacterStatus();
		}

		protected virtual void Awake()
		{
			_rigidbody = GetComponent<Rigidbody2D>();
			_collider = GetComponent<Collider2D>();
			_animator = GetComponent<Animator>();

			// SetStatus is called before Add, so _baseStatus is already assigned by the time the
			// object is registered.
			SetStatus();

			SingletonMonoBehaviour<CharacterObjectControlManager>.Instance.Add(this, null);
		}

		protected virtual void Start()
		{
			// The camera is looked up in Start, so calling IsInScreen before this object's Start
			// dereferences a null camera.
			_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}

		public virtual void Initialize()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void LateUpdate()
		{
		}

		protected virtual void FixedUpdate()
		{
		}

		protected virtual void Move()
		{
			// This assigns the velocity directly, replacing any velocity that came from forces or
			// collisions.
			_rigidbody.velocity = _moveVeloctiy;
		}

		protected virtual void OnTriggerEnter2D(Collider2D opponent)
		{
		}

		protected virtual void OnTriggerStay2D(Collider2D opponent)
		{
		}

		protected virtual void OnTriggerExit2D(Collider2D opponent)
		{
		}

		public void PlayState(string name, int layer = 0, float normalizedTime = 0f)
		{
			if(_animator != null) {
				_animator.Play(name, layer, normalizedTime);
			}
		}

		public void SetFloat(string name, float value)
		{
			if(_animator != null) {
				_animator.SetFloat(name, value);
			}
		}

		public bool IsInScreen()
		{
			// Viewport coordinates span 0..1 across the view, and _clipMargin widens the box on
			// every side: a margin of 0.1 accepts -0.1..1.1. A point exactly on the border counts
			// as outside.
			Vector3 point = _camera.WorldToViewportPoint(transform.position);
			point.z = transform.position.z;

			var xMin = -_clipMargin;
			var xMax = 1f + _clipMargin;
			var yMin = -_clipMargin;
			var yMax = 1f + _clipMargin;
		
			if (point.x <= xMin || point.x >= xMax || point.y <= yMin || point.y >= yMax)
			{
				return false;
			}

			return true;
		}
	}
}
