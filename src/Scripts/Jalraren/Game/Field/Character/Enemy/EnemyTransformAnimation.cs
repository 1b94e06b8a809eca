/*
 * Builds enemy movement animations from a route type, a start-position type, a speed value and a
 * delay fixed at construction. GetAnimationList switches on the route type and returns
 * SequenceAnimation objects in order. For most routes there are two: the first sets or flies the
 * object to a standby point, often at Y = hHalf + 150 = 718, sometimes followed by a wait. The
 * second chains MoveToAnimation legs that trace the route. GetChaseAnimation separately builds one
 * move from the object's current local position to a jittered point near a target. All coordinates
 * are local positions derived from wHalf and hHalf.
 */
namespace Jalraren.Game.Field.Character.Enemy {
	using UnityEngine;
	using Jalraren.Lib.Utility;
	using System.Collections.Generic;
	using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;

	/// <summary>
	/// Holds only constructor values and two layout constants that no method changes, and each call
	/// builds new animation objects.
	/// </summary>
	public class EnemyTransformAnimation {

		/// <summary>
		/// Passed to WaitAnimation after the first placement in the Chase, Zigzag, Ellipse and
		/// Pendulum routes; Meandering, Circle and Square never read it.
		/// </summary>
		private float _moveDelay;
		/// <summary>
		/// Passed as the third argument of every move, scaled in some routes; GetChaseAnimation
		/// instead divides a distance by it.
		/// </summary>
		private float _moveSpeed;
		private EnemyController.MoveRootType	_moveRoot;
		/// <summary>
		/// Read by the Chase, Zigzag, Square and Pendulum routes; Meandering, Circle and Ellipse
		/// ignore it.
		/// </summary>
		private EnemyController.InitialPositionType _initialPosition;

		/// <summary>
		/// Every route coordinate is an offset from these two values, so changing them moves all
		/// paths and standby points together.
		/// </summary>
		private float wHalf = 320f;
		private float hHalf = 568f;

		/*===========================================================================*/
		/*							Enemy移動速度									 */
		/*===========================================================================*/

		public EnemyTransformAnimation( float _moveDelay, float _moveSpeed, EnemyController.MoveRootType _moveRoot, EnemyController.InitialPositionType _initialPosition ) {
			// Only stores the values; nothing is validated, so a zero or negative speed reaches
			// the animations unchanged.
			this._moveDelay = _moveDelay;
			this._moveSpeed = _moveSpeed;
			this._moveRoot = _moveRoot;
			this._initialPosition = _initialPosition;
		}

		/*===========================================================================*/
		/*							Player追尾モード								 */
		/*===========================================================================*/

		public BaseModuleAnimation GetChaseAnimation( GameObject gameObject, GameObject target ) {

			// _startPos is used only to measure the distance; the move itself is given just the
			// end point.
			Vector3 _startPos = gameObject.transform.localPosition;
			// Unity's integer Random.Range excludes its upper bound, so each jitter offset lies
			// from -50 to 49.
			Vector3 _endPos = target.transform.localPosition + new Vector3(Random.Range(-50, 50), Random.Range(-50, 50));

			// The value grows with distance: 300 units at _moveSpeed 100 gives 3. A _moveSpeed of
			// zero gives infinity in float math, or NaN if the distance is also zero.
			float _leng = Vector3.Distance(_endPos, _startPos) / _moveSpeed;

			return new SequenceAnimation (
				new MoveToAnimation (
					gameObject,
					_endPos,
					_leng,
					AnimationCurve.EaseType.InOutSine 
				)
			);
		}

		/*===========================================================================*/
		/*							Enemy移動速度/移動ルート						 */
		/*===========================================================================*/

		public List<BaseModuleAnimation> GetAnimationList( GameObject gameObject ) {

			// Each route case appends its sequences in the order they should play, placement first
			// and route legs second.
			var retList = new List<BaseModuleAnimation>();

			// A route type matching no case leaves the list empty.
			switch ( _moveRoot ) {

			/*===========================================================================*/
			/*							Chase/追尾										 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Chase:
				{

					// Every branch below assigns basePos, so the zero default is never used.
					var basePos = new Vector3();


					// Random and FullRandom pick one of three X lanes. With wHalf 320 these are
					// -470 and 470, just beyond wHalf, and 0.
					if( _initialPosition == EnemyController.InitialPositionType.Random || _initialPosition == EnemyController.InitialPositionType.FullRandom ) {

						var randPosX = new float[ 3 ] { -wHalf - 150f, 0f, wHalf + 150f };
						var initialPosX = randPosX[ Random.Range( 0, 3 ) ];

						var initialPosY = 0f;

						// The middle lane is re-rolled across the width (float Random.Range, -320
						// to 320 inclusive). The object then starts beyond the top edge at Y 718,
						// or for FullRandom beyond the top or bottom edge at 718 or -718.
						if ( initialPosX == 0f ) {
							initialPosX = Random.Range( -wHalf, wHalf );

							if (  _initialPosition == EnemyController.InitialPositionType.Random ) {
								initialPosY = hHalf + 150f;
							} else {
								var randPosY = new float[ 2 ] { -hHalf - 150f, hHalf + 150f };
								initialPosY = randPosY[ Random.Range( 0, 2 ) ];
							}

						} else {
							// Side lanes keep X at ±470 and roll Y: 200 to 568 for Random, -568 to
							// 568 for FullRandom.
							initialPosY = Random.Range( _initialPosition == EnemyController.InitialPositionType.Random ? 200f : -hHalf, hHalf );
						}

						basePos = new Vector3( initialPosX, initialPosY );

					} else if ( _initialPosition == EnemyController.InitialPositionType.Left ) {
						// Left gives (-220, 718). Right gives (220, 718), and any other type falls
						// through to (0, 718).
						basePos =new Vector3( -wHalf + 100, hHalf + 150f );
					} else {
						basePos = new Vector3( _initialPosition == EnemyController.InitialPositionType.Right ? wHalf - 100f : 0f, hHalf + 150f );
					}


					// Start and end are both basePos over 0.1, so the object is held at basePos
					// before the wait. Chase adds no route legs here.
					retList.Add(
						new SequenceAnimation (
							new MoveFromToAnimation(gameObject, basePos, basePos, 0.1f, AnimationCurve.EaseType.InOutSine),
							new WaitAnimation (gameObject, _moveDelay)
						)
					);

				}
				break;

			/*===========================================================================*/
			/*							Zigzag/ジグザグ軌道								 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Zigzag:
				{
					// Vertical legs use speedSlap, half the value: _moveSpeed 2 gives 1.
					// Horizontal legs use speedNormal.
					float speedNormal = _moveSpeed;
					float speedSlap = _moveSpeed / 2f;
					float distY = 150f;

					// Rows step down by distY from 398, giving 398, 248, 98, -52 and -202, with
					// columns at X -240 and 240.
					float baseY = hHalf - 170f;	// 移動範囲端
					float standbyLineY = -hHalf + 300f;
					float standbyLineX = -wHalf + 80f;
					float rightX = wHalf - 80f;

					var baseStandByPosLeft = new Vector3( standbyLineX, hHalf + 150f );
					var baseStandByPosRight = new Vector3( rightX, hHalf + 150f );

					var startPosL = new Vector3( standbyLineX, baseY );
					var startPosR = new Vector3( rightX, baseY );


					// Each pair below is one lower row, with one point per column; for example
					// sPosLD1 is (240, 248) and sPosLD2 is (-240, 248).
					var sPosLD1 = new Vector3( rightX, baseY - distY );
					var sPosLD2 = new Vector3( standbyLineX, baseY - distY );

					var sPosLU = new Vector3( standbyLineX, baseY - distY * 2 );
					var sPosRU = new Vector3( rightX, baseY - distY * 2 );

					var sPosRD3 = new Vector3( rightX, baseY - distY * 3 );
					var sPosLD3 = new Vector3( standbyLineX, baseY - distY * 3 );

					var sPosLD4 = new Vector3( standbyLineX, baseY - distY * 4 );
					var sPosRD4 = new Vector3( rightX, baseY - distY * 4 );


					// Only Left takes this branch; every other start type gets the mirrored
					// right-hand route.
					if ( _initialPosition == EnemyController.InitialPositionType.Left ) {
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									baseStandByPosLeft,
									baseStandByPosLeft,
									0.1f,
									AnimationCurve.EaseType.Linear 
								),
								new WaitAnimation (gameObject, _moveDelay)
							)
						);


						// Path from (-240, 398) to (240, 398), then weaving down row by row to
						// (240, -202). It then weaves back up to (-240, 248), not its first point.
						retList.Add(
							new SequenceAnimation(
								new MoveToAnimation( gameObject, startPosL, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, startPosR, speedNormal, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosLD1, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD2, speedNormal, AnimationCurve.EaseType.Linear ), 

								new MoveToAnimation( gameObject, sPosLU, speedSlap, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosRU, speedNormal, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosRD3, speedSlap, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosLD3, speedNormal, AnimationCurve.EaseType.Linear ), 

								new MoveToAnimation( gameObject, sPosLD4, speedSlap, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosRD4, speedNormal, AnimationCurve.EaseType.Linear ),

								new MoveToAnimation( gameObject, sPosRD3, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD3, speedNormal, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLU, speedSlap, AnimationCurve.EaseType.Linear ),
								new MoveToAnimation( gameObject, sPosRU, speedNormal, AnimationCurve.EaseType.Linear ),

								new MoveToAnimation( gameObject, sPosLD1, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD2, speedNormal, AnimationCurve.EaseType.Linear )
							)
						);

					} else {

						// Mirror of the Left placement, holding the object at (240, 718).
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									baseStandByPosRight,
									baseStandByPosRight,
									0.1f,
									AnimationCurve.EaseType.Linear 
								),
								new WaitAnimation (gameObject, _moveDelay)
							)
						);

						// Same weave as the Left route with X negated: it starts at (240, 398),
						// bottoms out at (-240, -202) and ends at (240, 248).
						retList.Add(
							new SequenceAnimation(
								new MoveToAnimation( gameObject, startPosR, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, startPosL, speedNormal, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosLD2, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD1, speedNormal, AnimationCurve.EaseType.Linear ), 

								new MoveToAnimation( gameObject, sPosRU, speedSlap, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosLU, speedNormal, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD3, speedSlap, AnimationCurve.EaseType.Linear ),   
								new MoveToAnimation( gameObject, sPosRD3, speedNormal, AnimationCurve.EaseType.Linear ), 

								new MoveToAnimation( gameObject, sPosRD4, speedSlap, AnimationCurve.EaseType.Linear ),   
								new MoveToAnimation( gameObject, sPosLD4, speedNormal, AnimationCurve.EaseType.Linear ),

								new MoveToAnimation( gameObject, sPosLD3, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosRD3, speedNormal, AnimationCurve.EaseType.Linear ),
								new MoveToAnimation( gameObject, sPosRU, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLU, speedNormal, AnimationCurve.EaseType.Linear ),     

								new MoveToAnimation( gameObject, sPosLD2, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD1, speedNormal, AnimationCurve.EaseType.Linear )
 							)
						);

					}


				}
				break;

			/*===========================================================================*/
			/*							Meandering/縦ジグザグ							 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Meandering:
				{

					// dist 60 is the vertical step. Points alternate among X -100, 0 and 100 while
					// Y drops from 458 in 60-unit steps.
					float speed = _moveSpeed;
					float dist = 60f;

					float baseX = -wHalf + 220f;
					float baseY = hHalf - 110f;			// 移動範囲端

					float rightX = wHalf - 220;


					var baseStandByPos = new Vector3( 0f, hHalf + 150f );

					// (0, 458) is both the first target and goalPos, so the path is closed.
					var startPos1 = new Vector3( 0f, baseY );
					// -------------------------------------------
					var sPosMidC1 = new Vector3( baseX, baseY - dist );
					// Descending points: (-100, 398), (0, 338), (100, 278), (0, 218), (-100, 158),
					// (0, 98), (100, 38), and the bottom at (0, -22).
					var sPosMidC2 = new Vector3( 0f, baseY - dist * 2 );
					var sPosMidC3 = new Vector3( rightX, baseY - dist * 3 );
					var sPosMidC4 = new Vector3( 0f, baseY - dist * 4 );
					var sPosMidC5 = new Vector3( baseX, baseY - dist * 5 );
					var sPosMidC6 = new Vector3( 0f, baseY - dist * 6 );
					var sPosMidC7 = new Vector3( rightX, baseY - dist * 7 );
					// -------------------------------------------
					var sPosCenter = new Vector3( 0f, baseY - dist * 8 );
					// -------------------------------------------
					var sPosMidH1 = new Vector3( baseX, baseY - dist * 7 );
					// Ascending points reuse the descending Y values in reverse with the X pattern
					// restarted: (0, 98), (100, 158), (0, 218), (-100, 278), (0, 338) and (100,
					// 398).
					var sPosMidH2 = new Vector3( 0f, baseY - dist * 6 );
					var sPosMidH3 = new Vector3( rightX, baseY - dist * 5);
					var sPosMidH4 = new Vector3( 0f, baseY - dist * 4 );
					var sPosMidH5 = new Vector3( baseX, baseY - dist * 3 );
					var sPosMidH6 = new Vector3( 0f, baseY - dist * 2 );
					var sPosMidH7 = new Vector3( rightX, baseY - dist * 1 );

					var goalPos = new Vector3( 0f, baseY );


					// A flight from (0, 718) to (0, 458) with no wait, so _moveDelay has no effect
					// on this route.
					retList.Add(
						new SequenceAnimation (
							new MoveFromToAnimation(gameObject, baseStandByPos, startPos1, speed, AnimationCurve.EaseType.OutSine)
						)
					);

					// Legs alternate the first two easing arguments (OutSine/InSine, then
					// InSine/OutSine), with the third always Linear.
					retList.Add(
						new SequenceAnimation(
							new MoveToAnimation( gameObject, sPosMidC1, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC2, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC3, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC4, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC5, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC6, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidC7, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),

							new MoveToAnimation( gameObject, sPosCenter, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),

							new MoveToAnimation( gameObject, sPosMidH1, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH2, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH3, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH4, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH5, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH6, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),
							new MoveToAnimation( gameObject, sPosMidH7, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),

							new MoveToAnimation( gameObject, goalPos, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear )
						)
					);

				}
				break;

			/*===========================================================================*/
			/*							Circle/円軌道									 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Circle:
				{

					float speed = _moveSpeed;

					// With hHalf 568, baseY is 348 and startPosY is -12, so the four points sit
					// around (0, 168).
					float dist = 360f;

					float baseY = hHalf - 220f;	

					float startPosY = baseY - dist;


					float leftX = -wHalf + 100f;
					float rightX = wHalf - 100f;

					var baseStandByPos = new Vector3( rightX, hHalf + 150f );


					// Points are left (-220, 168), bottom (0, -12), right (220, 168) and top (0,
					// 348). sPosLH equals sPosLC, so the loop ends where it began.
					var sPosLC = new Vector3( leftX, baseY - dist / 2 );

					var sPosUC = new Vector3( 0f, startPosY );

					var sPosRC = new Vector3( rightX, baseY - dist / 2 );


					var sPosRH = new Vector3( 0f, baseY );

					var sPosLH = new Vector3( leftX, baseY - dist / 2 );


					// The entry flight runs from (220, 718) to the left point with its value
					// scaled by 2.2: _moveSpeed 1 gives 2.2.
					retList.Add(
						new SequenceAnimation (
							new MoveFromToAnimation(gameObject, baseStandByPos, sPosLC, speed * 2.2f, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear)
						)
					);

					// Easing alternates leg by leg as in the Meandering route.
					retList.Add(
						new SequenceAnimation(
							new MoveToAnimation(gameObject, sPosUC, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosRC, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosRH, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosLH, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear)
						)
					);
				}
				break;

			/*===========================================================================*/
			/*							Square/四角軌道									 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Square:
				{

					float speedNormal = _moveSpeed;
					// _moveSpeed is a float, so dividing by the integer 2 stays in float math: 3
					// gives 1.5.
					float speedSlap = _moveSpeed / 2;
					// Corners sit at X ±260 with Y 398 (top) and -268 (bottom).
					float baseY = hHalf - 170;
					float standbyLineY = -hHalf + 300;
					float standbyLineX = -wHalf + 60;
					float rightX = wHalf - 60;

					// baseStandByPosLeft is (260, 718) and baseStandByPosRight is (-260, 718);
					// each branch below picks the one on its own side.
					var baseStandByPosLeft = new Vector3( rightX, hHalf + 150f  );
					var baseStandByPosRight = new Vector3( standbyLineX, hHalf + 150f );

					var startPosRight = new Vector3( rightX, standbyLineY );
					var startPosLeft = new Vector3( standbyLineX, standbyLineY );

					var sPosLD = new Vector3( standbyLineX, standbyLineY );
					var sPosLU = new Vector3( standbyLineX, baseY );
					var sPosRU = new Vector3( rightX, baseY );
					var sPosRD = new Vector3( rightX, standbyLineY );

					// Left starts at the bottom-left corner; any other type starts at the
					// bottom-right.
					if ( _initialPosition == EnemyController.InitialPositionType.Left ) {

						// A straight drop from (-260, 718) to (-260, -268) with speedNormal scaled
						// by 1.1.
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									baseStandByPosRight,
									startPosLeft,
									speedNormal * 1.1f,
									AnimationCurve.EaseType.Linear 
								)
							)
						);

						// Counter-clockwise loop through corners RD, RU, LU and LD, returning to
						// the start. Horizontal legs use speedSlap and vertical legs speedNormal.
						retList.Add(
							new SequenceAnimation(
								new MoveToAnimation( gameObject, sPosRD, speedSlap, AnimationCurve.EaseType.Linear ),   
								new MoveToAnimation( gameObject, sPosRU, speedNormal, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, sPosLU, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLD, speedNormal, AnimationCurve.EaseType.Linear )
							)
						);
					} else {

						// Mirror drop from (260, 718) to (260, -268).
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									baseStandByPosLeft,
									startPosRight, 
									speedNormal * 1.1f,
									AnimationCurve.EaseType.Linear 
								)
							)
						);

						// Clockwise loop through LD, LU, RU and RD, back to the start, with the
						// same speed split.
						retList.Add(
							new SequenceAnimation(
								new MoveToAnimation( gameObject, sPosLD, speedSlap, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosLU, speedNormal, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, sPosRU, speedSlap, AnimationCurve.EaseType.Linear ),
								new MoveToAnimation( gameObject, sPosRD, speedNormal, AnimationCurve.EaseType.Linear )
							)
						);
					}

					break;
				}

			/*===========================================================================*/
			/*							Ellipse/楕円軌道								 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Ellipse:
				{

					float speed = _moveSpeed;

					// Points: top (0, 368), right (200, 298), bottom (0, 228) and left (-200,
					// 298). The last target sPosU equals startPosUC, closing the loop.
					float dist = 140f;

					float baseY = hHalf - 200f;	

					float startPosY = baseY - dist;

					float leftX = -wHalf + 120f;		// 移動範囲端
					float rightX = wHalf - 120f;

					var baseStandByPos = new Vector3( 0f, hHalf + 150f );

					var startPosUC = new Vector3( 0f, baseY );

					var sPosRC = new Vector3( rightX, baseY - dist / 2 );

					var sPosD = new Vector3( 0f, startPosY );

					var sPosLC = new Vector3( leftX, baseY - dist / 2 );

					var sPosU = new Vector3( 0f, baseY );


					retList.Add(
						new SequenceAnimation (
							new MoveFromToAnimation(gameObject, baseStandByPos, startPosUC, 4f, AnimationCurve.EaseType.OutSine),
							new WaitAnimation (gameObject, _moveDelay)
						)
					);

					// Easing alternates per leg as in the Circle route.
					retList.Add(
						new SequenceAnimation(
							new MoveToAnimation(gameObject, sPosRC, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosD, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosLC, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear),
							new MoveToAnimation(gameObject, sPosU, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear)
						)
					);

				}
				break;

			/*===========================================================================*/
			/*							Pendulum/振り子軌道								 */
			/*===========================================================================*/
			case EnemyController.MoveRootType.Pendulum:
				{

					float speed = _moveSpeed;
					// dist is not read by this route.
					float dist = 150f;

					// Swing ends sit at (±260, 418) and the low point at (0, -120).
					float baseY = hHalf - 150f;	// 移動範囲端
					float standbyLineY = -120f;
					float standbyLineX = -wHalf + 60f;
					float rightX = wHalf - 60f;

					var startPosLStandBy = new Vector3( standbyLineX, hHalf + 150f );
					var startPosLT = new Vector3( standbyLineX, baseY );

					var startPosRStandBy = new Vector3( rightX, hHalf + 150f );
					var startPosRT = new Vector3( rightX, baseY );

					var center = new Vector3( 0f, standbyLineY );

					if ( _initialPosition == EnemyController.InitialPositionType.Left ) {
						// Start and end are the same standby point (-260, 718), held for speed
						// rather than 0.1, then the wait.
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									startPosLStandBy,
									startPosLStandBy, 
									speed,
									AnimationCurve.EaseType.Linear 
								),
								new WaitAnimation (gameObject, _moveDelay)
							)
						);

						// From standby down to the centre, up to the right top, back to the centre
						// and up to the left top. It finishes at (-260, 418), not at the standby
						// point.
						retList.Add (
							new SequenceAnimation(
								new MoveToAnimation( gameObject, center, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),   
								new MoveToAnimation( gameObject, startPosRT, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, center, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, startPosLT, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear )
							)
						);
						
					} else {

						// Mirror of the Left placement at (260, 718).
						retList.Add(
							new SequenceAnimation (
								new MoveFromToAnimation (
									gameObject, 
									startPosRStandBy,
									startPosRStandBy,
									speed, 
									AnimationCurve.EaseType.Linear 
								),
								new WaitAnimation (gameObject, _moveDelay)
							)
						);

						// Mirrored swing that finishes at (260, 418).
						retList.Add(
							new SequenceAnimation(
								new MoveToAnimation( gameObject, center, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ),   
								new MoveToAnimation( gameObject, startPosLT, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear ),  
								new MoveToAnimation( gameObject, center, speed, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.Linear ), 
								new MoveToAnimation( gameObject, startPosRT, speed, AnimationCurve.EaseType.OutSine, AnimationCurve.EaseType.InSine, AnimationCurve.EaseType.Linear )
							)
						);

					}

				}
				break;
			}

			// The caller receives the list in build order; it is empty for an unmatched route
			// type.
			return retList;
		}
	}
}
