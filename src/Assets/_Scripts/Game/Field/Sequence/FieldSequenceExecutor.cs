/*
 * A scene singleton that runs its BaseSequence steps in the order they were added. Reset calls
 * Awake on every step and starts the first, Next starts the following one, and IsComplete turns
 * true once the last step reports CanNext. CanNext and IsComplete need at least one step.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalraren.Lib.Components;
using Jalraren.Lib.Utility;


namespace Jalraren.Game.Field.Sequence
{
	public class FieldSequenceExecutor : SingletonMonoBehaviour<FieldSequenceExecutor>
	{
		int _currentIndex = 0;
		
		public int CurrentIndex{ get{ return _currentIndex; } }
		
		List<BaseSequence> _sequences = new List<BaseSequence>();
		
		public void AddSequence(BaseSequence sequence)
		{
			_sequences.Add( sequence );
		}
		
		public void Reset()
		{
			_currentIndex = 0;
			foreach(BaseSequence item in _sequences){
				item.Awake();
			}
			
			if(!_sequences.IsEmpty()){
				_sequences[ _currentIndex ].Start();
			}
		}
		
		public void Next()
		{
			// At the last step Next does nothing, so the index never goes past Count - 1.
			if(_currentIndex + 1 < _sequences.Count){
				++_currentIndex;
				_sequences[ _currentIndex ].Start();
			}
		}
		
		public bool CanNext()
		{
			return _sequences[ _currentIndex ].CanNext();
		}
		
		public bool IsComplete()
		{
			return _currentIndex >= _sequences.Count - 1 && CanNext();
		}
	}
}
