/*
 * Plays the object's Animation forward or backward and, by polling in Update, raises a one-shot
 * event once playback stops.
 */
using UnityEngine;

public class KAnimationController : MonoBehaviour {
	public delegate void EventHandler();
	public event EventHandler fOnEndAnimation;
	public event EventHandler fOnBeginAnimation;
	
	private int mStateAnimation;
	
	// Проиграть назад.
	public void playBack()
	{
		// Состояние проигрывания.
		mStateAnimation = 1;
		foreach (AnimationState state in animation) {
			// Starting each state at its end with speed -1 runs the clip in reverse.
			state.time = state.length;
			state.speed = -1.0f;
		}
		animation.Play();
	}
	
	// Проиграть вперед.
	public void play()
	{
		mStateAnimation = 2;
		foreach (AnimationState state in animation) {
			state.time = 0;
			state.speed = 1.0f;
		}
		animation.Play();		
	}
	
	// Обнаружение конца анимации.
	void Update()
	{
		if (mStateAnimation == 0) 
			return;
		
		// End of playBack raises fOnEndAnimation; end of play raises fOnBeginAnimation.
		if (animation.isPlaying == false) {		// Конец анимации. 
			if (mStateAnimation == 1) {
				if (fOnEndAnimation != null)
					fOnEndAnimation();
			}else if (mStateAnimation == 2) {
				if (fOnBeginAnimation != null)
					fOnBeginAnimation();
			}
			// Reset so the event fires only once per play call.
			mStateAnimation = 0;
		}
	}
}
