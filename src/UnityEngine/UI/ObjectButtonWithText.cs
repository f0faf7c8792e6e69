/*
 * A Button that also reports each visual state change through onTransition and nudges its children
 * down while pressed, like a key sinking in. On entering Pressed, every child moves by
 * textDeltaYPos times the button's height. The next transition to any other state moves them back
 * by the same amount. isPressedText records that the offset is currently applied.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ObjectButtonWithText : Button
	{
		public float textDeltaYPos = 0.0f;

		private bool isPressedText = false;

		[Serializable]

		public class TransitionEvent : UnityEvent<VisualState, bool>
		{
		}

		
		public ObjectButtonWithText.TransitionEvent onTransition = new ObjectButtonWithText.TransitionEvent();
		
		public enum VisualState
		{
			/// <summary>
			/// Normal state.
			/// </summary>
			Normal,
			
			/// <summary>
			/// Highlighted state.
			/// </summary>
			Highlighted,
			
			/// <summary>
			/// Pressed state.
			/// </summary>
			Pressed,
			
			/// <summary>
			/// Disabled state.
			/// </summary>
			Disabled
		}


		protected override void DoStateTransition (SelectionState state, bool instant)
		{
			base.DoStateTransition (state, instant);

			if (onTransition != null) {
				// The state is mapped to VisualState by its underlying integer value.
				onTransition.Invoke ((VisualState)state, instant);
			}


			if (state==SelectionState.Pressed){
				isPressedText=true;

				// Example: textDeltaYPos 0.05 on a button 100 units tall moves each child by -5,
				// and the return moves it by +5.
				float deltaPos = -textDeltaYPos;
				deltaPos = deltaPos * (transform.GetComponent<RectTransform> ().rect.height);

				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).transform.Translate(0, deltaPos, 0);
				}
				return;
			}

			if (isPressedText){
				isPressedText=false;

				float deltaPos = textDeltaYPos;
				deltaPos = deltaPos * (transform.GetComponent<RectTransform> ().rect.height);

				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).transform.Translate(0, deltaPos, 0);
				}
			}
		}
	}
}
