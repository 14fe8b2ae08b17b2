/*
 * Drives a gesture tutorial: Point shows one arrow hint, records the expected swipe and freezes
 * time. Only the matching Swipe call resumes time, sends the move to the controller and hides the
 * hints. After a point flagged last, the tutorial hands over to the game panel.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public ParkourController controller;
	public RectTransform gamePanel;
	public RectTransform imgUp;
	public RectTransform imgDown;
	public RectTransform imgLeft;
	public RectTransform imgRight;
	/// <summary>
	/// Expected gesture code: 0 none, 1 up, 2 down, 3 left, 4 right; set by the ShowHint methods
	/// and cleared by the matching Swipe method.
	/// </summary>
	int waitingSwipe;
	bool isLast;

	// Use this for initialization
	void Start () {
		HideAll ();
	}
	
	// Update is called once per frame
	void Update () {	
	}

	/// <summary>
	/// Numbers 0 to 5 pick a hint; any other number still stores last but shows nothing and leaves
	/// time running.
	/// </summary>
	public void Point(int number, bool last) {
		isLast = last;
		switch (number) {
			case 0: 
				ShowHintUp ();
				Time.timeScale = 0;
				break;
			case 1: 
				ShowHintDown ();
				Time.timeScale = 0;
				break;
			case 2: 
				ShowHintLeft ();
				Time.timeScale = 0;
				break;
			case 3: 
				ShowHintLeft ();
				Time.timeScale = 0;
				break;
			case 4: 
				ShowHintUp ();
				Time.timeScale = 0;
				break;
			case 5: 
				ShowHintRight ();
				Time.timeScale = 0;
				break;
		}
	}

	public void SwipeUp() {
		// A swipe in another direction skips this block, so time stays frozen at 0 until the asked
		// swipe arrives.
		if (waitingSwipe == 1) {
			Time.timeScale = 1;
			controller.Jump (1);
			waitingSwipe = 0;
			HideAll ();
		}
		// After the last point, the asked swipe (which clears waitingSwipe) swaps to the game panel.
		if (isLast && waitingSwipe == 0) {
			gamePanel.gameObject.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	public void SwipeDown() {
		if (waitingSwipe == 2) {
			Time.timeScale = 1;
			controller.Jump (2);
			waitingSwipe = 0;
			HideAll ();
		}
		// If no hint is pending, any swipe after the last point swaps panels at once.
		if (isLast && waitingSwipe == 0) {
			gamePanel.gameObject.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	public void SwipeLeft() {
		if (waitingSwipe == 3) {
			Time.timeScale = 1;
			controller.Left ();
			waitingSwipe = 0;
			HideAll ();
		}
		if (isLast && waitingSwipe == 0) {
			gamePanel.gameObject.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	public void SwipeRight() {
		if (waitingSwipe == 4) {
			Time.timeScale = 1;
			controller.Right ();
			waitingSwipe = 0;
			HideAll ();
		}
		if (isLast && waitingSwipe == 0) {
			gamePanel.gameObject.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	public void ShowHintUp() {
		imgUp.gameObject.SetActive (true);
		waitingSwipe = 1;
	}

	public void ShowHintDown() {
		imgDown.gameObject.SetActive (true);
		waitingSwipe = 2;
	}

	public void ShowHintLeft() {
		imgLeft.gameObject.SetActive (true);
		waitingSwipe = 3;
	}

	public void ShowHintRight() {
		imgRight.gameObject.SetActive (true);
		waitingSwipe = 4;
	}

	/// <summary>
	/// Only hides the images; waitingSwipe is left unchanged.
	/// </summary>
	public void HideAll() {
		imgUp.gameObject.SetActive (false);
		imgDown.gameObject.SetActive (false);
		imgLeft.gameObject.SetActive (false);
		imgRight.gameObject.SetActive (false);
	}
}
