/*
 * Interpolates a position along a list of time-stamped keys, either as a cubic Hermite curve using
 * each key's tangent or as straight segments. Keys stay in insertion order, and the lookups assume
 * their times increase. GetCurvePoint and GetLinearPoint share a cursor in _nextKey and
 * _currentTime. It moves forward across calls and goes back to the first key whenever the
 * requested time goes backwards, so steadily rising times only step past new keys. With looping
 * on, times outside 0 to the last key's time are wrapped into that range: with the last key at 4,
 * a time of 9 becomes 1 and -1 becomes 3.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Jalraren.Lib.Utility
{
	public class BSpline
	{
		/// <summary>
		/// Holds SSplineKey values untyped; every read casts back to SSplineKey.
		/// </summary>
		ArrayList _keys = new ArrayList();
		/// <summary>
		/// Index of the first key whose time is later than _currentTime. A value equal to the key
		/// count means the time is past the last key.
		/// </summary>
		int _nextKey;
		float _currentTime;
		bool  _loop;
		
		public BSpline(){
		}

		public float CurrentTime {
			get { return _currentTime; }
		}

		// ループをサポートするかどうか
		public bool loop {
			get { return _loop; }
			set { _loop = value; }
		}

		// キーのタンジェントを取得する(内部的に使用)
		void GetKeyTangent( int Key, ref Vector3 Tan )
		{
			SSplineKey K = (SSplineKey)_keys[ Key ];
			Tan = K.tan;
		}

		// 値を補間する(内部的に使用)
		float GetValue( float v0, float v1, float tan0, float tan1, float t )
		{
			// Hermite basis: at t = 0 it returns v0 and at t = 1 it returns v1, while tan0 and
			// tan1 shape the slope at each end.
			float t2 = t*t;
			float t3 = t2*t;
			return (2*t3-3*t2+1)*v0 + (-2*t3+3*t2)*v1 + (t3-2*t2+t)*tan0 + (t3-t2)*tan1;
		}
		
		// キー追加
		public bool AddKey( SSplineKey Key )
		{
			_keys.Add( Key );
			return true;
		}

		public bool AddRangeKey( SSplineKey[] Keys )
		{
			_keys.AddRange( Keys );
			return true;
		}
		
		// キー挿入
		public bool InsertKey( int Index, SSplineKey Key )
		{
			if( !General.Limit( Index, 0, _keys.Count-1 ) ){
				return false;
			}
			_keys.Insert( Index, Key );
			return true;
		}
		
		// キー削除
		public bool RemoveKey( int Index )
		{
			if( !General.Limit( Index, 0, _keys.Count-1 ) ){
				return false;
			}
			_keys.RemoveAt( Index );
			return true;
		}

		public void Clear(){
			_keys.Clear();
		}

		public void GetLoopPoint( ref Vector3 Pos, ref Vector3 Tan )
		{
			// With no keys, Pos and Tan are left as the caller passed them.
			if( _keys.Count<=0 ){
				return;
			}
			SSplineKey K = (SSplineKey)_keys[0];
			Pos = K.pos;
			GetKeyTangent( 0, ref Tan );
		}
		// 時間から位置取得(最後のキーだった時はtrueを返す)
		public bool GetCurvePoint( float Time, ref Vector3 Pos, ref Vector3 Tan )
		{
			if( _keys.Count<=0 ){
				return false;
			}

			bool bRet = false;

			int nKeyNum = _keys.Count;

			SSplineKey StartK = (SSplineKey)_keys[0];
			SSplineKey EndK = (SSplineKey)_keys[nKeyNum-1];

			// ループの処理
			if( _loop ){
				if( Time<0 ){
					Time -= (int)(Time/EndK.time-1)*EndK.time;
					bRet = true;
				}else if( Time>=EndK.time ){
					Time -= (int)(Time/EndK.time)*EndK.time;
					bRet = true;
				}
			}

			// The cursor only walks forward, so a smaller time restarts the search from the first
			// key.
			if( Time<_currentTime ){
				_nextKey=0;
			}

			_currentTime = Time;

			// 最後のキーの後への処理
			if( _nextKey>=nKeyNum ){
				Pos = EndK.pos;
				GetKeyTangent( nKeyNum-1, ref Tan );
				return true;
			}

			// Steps past every key whose time is not later than the current time. A time exactly
			// on a key therefore uses the segment that starts at that key.
			while( _currentTime>=((SSplineKey)_keys[_nextKey]).time ){
				_nextKey++;
				if( _nextKey>=nKeyNum ){
					Pos = EndK.pos;
					GetKeyTangent( nKeyNum-1, ref Tan );
					return true;
				}
			}

			// The time is before the first key, so the first key's position is returned along with
			// true.
			if( _nextKey==0 ){
				Pos = StartK.pos;
				GetKeyTangent( 0, ref Tan );
				return true;
			}

			Vector3 Tan0 = Vector3.zero;
			Vector3 Tan1 = Vector3.zero;
			
			// タンジェント取得
			GetKeyTangent( _nextKey-1, ref Tan0 );
			GetKeyTangent( _nextKey, ref Tan1 );

			// 間の値を求める
			float Len = ((SSplineKey)_keys[_nextKey]).time - ((SSplineKey)_keys[_nextKey-1]).time;
			// f is the fraction through the segment, from 0 at the earlier key toward 1 at the
			// later one. The tangents are multiplied by the segment length Len because the basis
			// works in f rather than in seconds.
			float f = (_currentTime - ((SSplineKey)_keys[_nextKey-1]).time)/Len;
			Pos.x = GetValue( ((SSplineKey)_keys[_nextKey-1]).pos.x, ((SSplineKey)_keys[_nextKey]).pos.x, Tan0.x*Len, Tan1.x*Len, f );
			Pos.y = GetValue( ((SSplineKey)_keys[_nextKey-1]).pos.y, ((SSplineKey)_keys[_nextKey]).pos.y, Tan0.y*Len, Tan1.y*Len, f );
			Pos.z = GetValue( ((SSplineKey)_keys[_nextKey-1]).pos.z, ((SSplineKey)_keys[_nextKey]).pos.z, Tan0.z*Len, Tan1.z*Len, f );

			// Tanは線形補間
			Tan = Tan0 + (Tan1-Tan0)*(f);

			// True here only when looping wrapped the time.
			return bRet;
		}

		// 時間から位置取得(最後のキーだった時はtrueを返す・線形補間)
		public bool GetLinearPoint( float Time, ref Vector3 Pos, ref Vector3 Tan )
		{
			if( _keys.Count<=0 ){
				return false;
			}

			bool bRet = false;

			int nKeyNum = _keys.Count;

			SSplineKey StartK = (SSplineKey)_keys[0];
			SSplineKey EndK = (SSplineKey)_keys[nKeyNum-1];

			// ループの処理
			if( _loop ){
				if( Time<0 ){
					Time -= (int)(Time/EndK.time-1)*EndK.time;
					bRet = true;
				}else if( Time>=EndK.time ){
					Time -= (int)(Time/EndK.time)*EndK.time;
					bRet = true;
				}
			}

			if( Time<_currentTime ){
				_nextKey=0;
			}
			
			_currentTime = Time;
			
			// 最後のキーの後への処理
			if( _nextKey>=nKeyNum ){
				Pos = EndK.pos;
				GetKeyTangent( nKeyNum-1, ref Tan );
				return true;
			}

			while( _currentTime>=((SSplineKey)_keys[_nextKey]).time ){
				_nextKey++;
				if( _nextKey>=nKeyNum ){
					Pos = EndK.pos;
					GetKeyTangent( nKeyNum-1, ref Tan );
					return true;
				}
			}

			if( _nextKey==0 ){
				Pos = StartK.pos;
				GetKeyTangent( 0, ref Tan );
				return true;
			}

			// 間の値を求める
			float Len = ((SSplineKey)_keys[_nextKey]).time - ((SSplineKey)_keys[_nextKey-1]).time;
			float f = (_currentTime - ((SSplineKey)_keys[_nextKey-1]).time)/Len;
			// Straight blend between the two keys; with f 0.25, Pos lies a quarter of the way from
			// the earlier key.
			Pos = ((SSplineKey)_keys[_nextKey-1]).pos + (((SSplineKey)_keys[_nextKey]).pos-((SSplineKey)_keys[_nextKey-1]).pos)*f;
			
			// 線形補間ならタンジェントは最初のポイントのタンジェント
			GetKeyTangent( _nextKey-1, ref Tan );
			
			return bRet;
		}
	}
}
