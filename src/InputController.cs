/*
 * Turns a press released on this UI element into a swipe. Vertical travel beyond 15% of screen
 * height is checked first (up calls Jump(1), down calls Jump(2)), then horizontal travel for Left
 * or Right.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
{
	public ParkourController controller;
	private bool pointerDown;
	private Vector2 startPosition;
	private float delta;

	void Start () 
	{
		// The threshold is measured once in pixels; a 1080-pixel-high screen gives 162.
		delta = 0.15f * Screen.height;
	}
	void Update () 
	{
	
	}
		
	public void OnPointerDown(PointerEventData eventData)
	{
		startPosition = eventData.position;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		if(eventData.position.y - startPosition.y > delta)
		{
			controller.Jump(1);
		}
		else if(eventData.position.y - startPosition.y < -delta)
		{
			controller.Jump(2);
		}
		else if(eventData.position.x - startPosition.x < -delta)
		{
			controller.Left();
		}
		else if(eventData.position.x - startPosition.x > delta)
		{
			controller.Right();
		}
	}
}
