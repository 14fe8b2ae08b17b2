/*
 * Turns one press-and-release into at most one tutorial swipe, once the drag passes 15% of screen
 * height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public Tutorial tutorial;
	bool pointerDown;
	Vector2 startPosition;
	float delta;

	// Use this for initialization
	void Start () {
		delta = 0.15f * Screen.height;
	}

	public void OnPointerDown(PointerEventData eventData){
		startPosition = eventData.position;
	}

	public void OnPointerUp(PointerEventData eventData){
		// Vertical is tested first, so with delta 150 on a 1000-pixel-tall screen, a drag 200 up
		// and 300 left counts as SwipeUp; shorter drags call nothing.
		if (eventData.position.y - startPosition.y > delta) {
			tutorial.SwipeUp ();
		} else if (eventData.position.y - startPosition.y < -delta) {
			tutorial.SwipeDown ();
		} else if (eventData.position.x - startPosition.x < -delta) {
			tutorial.SwipeLeft ();
		} else if (eventData.position.x - startPosition.x > delta) {
			tutorial.SwipeRight();
		}
	}
}
