/*
 * Turns uGUI drag events from a single pointer into a normalized direction and a resolution-scaled
 * distance for the current frame. OnBeginDrag claims the first pointer id. OnDrag recomputes the
 * values from that pointer's delta. OnEndDrag and OnPointerUp release the pointer and zero the
 * outputs. Update also zeroes them when the latest drag event barely moved, so a finger held still
 * reads as no input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;


public class UGScreenTouch : MonoBehaviour, IBeginDragHandler,IEndDragHandler,IDragHandler,IPointerDownHandler,IPointerUpHandler
{
	[SerializeField]
	private Camera _destCamera;

    [SerializeField]
    private float nativeWidth = 640f;

	private Vector2 _previousPos;

	private Vector2 _currentPos;

	private PointerEventData _currentPointData = null;

	/// <summary>
	/// -1 means no pointer is tracked; events from any other pointer id are ignored.
	/// </summary>
	private int _fingerID = -1;

	private Vector2 _deltaDirection = Vector2.zero;
	public Vector2 deltaDirection
	{
		get
		{
			return _deltaDirection;
		}
		private set
		{
			_deltaDirection = value;
		}
	}

	private float _amount = 0.0f;
	public float amount
	{
		get
		{
			return _amount;
		}
		private set
		{
			_amount = value;
		}
	}



	public void OnBeginDrag(PointerEventData ped)
	{
		// Only one pointer is tracked at a time; a second finger's drag is ignored until the first
		// is released.
		if (_fingerID != -1)
		{
			return;
		}

		_fingerID = ped.pointerId;

		_previousPos = _currentPos = GetScreenToWorld(ped);
	}

	public void OnDrag(PointerEventData ped)
	{
		if (_fingerID != ped.pointerId)
		{
			return;
		}
		_currentPointData = ped;
		UpdateAxis(ped);
	}

	public void OnEndDrag(PointerEventData ped)
	{
		if (_fingerID != ped.pointerId)
		{
			return;
		}
		
		_fingerID = -1;

		_deltaDirection = Vector2.zero;
		_amount = 0;
	}

	public void OnPointerDown(PointerEventData ped)
	{
		if (_fingerID != ped.pointerId)
		{
			return;
		}

	}

	public void OnPointerUp(PointerEventData ped)
	{
		if (_fingerID != ped.pointerId)
		{
			return;
		}

		_fingerID = -1;

		_deltaDirection = Vector2.zero;
		_amount = 0;
	}

	private void Update()
	{
		if (_currentPointData == null)
		{
			return;
		}

		// OnDrag is not called while the pointer stays still, so the stored event keeps its last
		// delta; a delta under one pixel is treated as no movement.
		if (_currentPointData.delta.magnitude < 1)
		{
			_deltaDirection = Vector2.zero;
			_amount = 0;
		}
	}

	private void UpdateAxis(PointerEventData ped)
	{
		_previousPos = _currentPos;

		_currentPos = GetScreenToWorld(ped);

		Vector2 pointerDelta = ped.delta;
        // Scales screen pixels to a 640-wide reference: on a 1280-pixel-wide screen the factor is
        // 0.5, so a 20-pixel delta gives an amount of 10.
        float nativeOrthographicSize = nativeWidth / Screen.width;
        float magnitude = pointerDelta.magnitude * nativeOrthographicSize;

		// A zero delta stays zero after Normalize, so the direction is then Vector2.zero.
		pointerDelta.Normalize();
		_deltaDirection = pointerDelta;
		_amount = magnitude;
	}

	private Vector2 GetScreenToWorld(PointerEventData ped)
	{
		Vector2 position = ped.position;
		// Requires _destCamera to be assigned in the inspector.
		return _destCamera.ScreenToWorldPoint(position);
	}
}
