/*
 * Base for components that run a SequenceAnimation built by a subclass. Enabling the object plays
 * the animation once, disabling stops it, and Update advances it each frame. When _autoDeactive is
 * set, the object is deactivated once the animation completes. Awake optionally reparents the
 * object under _parent.
 */
using UnityEngine;
using Jalraren.Lib.Utility;
using Jalraren.Game.Manager;
using Jalraren.Lib.Components;

namespace Jalraren.Game.Common
{
	/// <summary>
	/// アニメーションコントローラーの基底クラス.
	/// </summary>
	public abstract class EasyAnimationController : MonoBehaviour
	{
		[SerializeField]
		private Transform _parent;

		protected SequenceAnimation _animation;

		[SerializeField]
		private bool _autoDeactive = true;

		protected virtual void OnEnable()
		{
			Play();
		}

		protected virtual void OnDisable()
		{
			Stop();
		}

		protected virtual void Awake()
		{
			if (_parent != null)
			{
				transform.SetParent(_parent);
			}
		}

		// Use this for initialization
		protected virtual void Start()
		{

		}

		// Update is called once per frame
		protected virtual void Update()
		{
			if (_animation != null)
			{
				_animation.Update();

				if (_autoDeactive && _animation.IsComplete())
				{
					gameObject.SetActive(false);
				}
			}
		}

		public void Play()
		{
			if (_animation != null)
			{
				_animation.Play(Lib.Utility.PlayMode.Once);
			}
		}

		public void Stop()
		{
			if (_animation != null)
			{
				_animation.Stop();
			}
		}

		public virtual bool IsComplete()
		{
			// A stopped animation counts as complete. Unlike Play, Stop and Update, this throws
			// when no animation has been assigned.
			return _animation.IsComplete() || !_animation.IsPlay();
		}
	}
}
