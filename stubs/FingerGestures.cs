// Stand-in for the FingerGestures toolkit: a behaviour placed once in the scene that turns the
// first touch (or the mouse's left button when no finger is down) into taps and drags and raises
// the static events the scripts subscribe to.
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public static event Action<int, Vector2> OnFingerTap;
	public static event Action<Vector2, Vector2> OnDragBegin;
	public static event Action<Vector2, Vector2> OnDragMove;
	public static event Action<Vector2> OnDragEnd;

	// Pixels a finger moves before a press becomes a drag.
	public float dragThreshold = 5;

	bool pressed, dragging;
	Vector2 startPos, lastPos;
	GameObject dragged;

	void Update()
	{
		bool down;
		Vector2 pos;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			pos = touch.position;
		}
		else
		{
			down = Input.GetMouseButton(0);
			pos = Input.mousePosition;
		}

		if (down && !pressed)
		{
			pressed = true;
			dragging = false;
			startPos = lastPos = pos;
			return;
		}
		if (!pressed) return;
		if (!dragging && (pos - startPos).magnitude > dragThreshold)
		{
			dragging = true;
			if (OnDragBegin != null) OnDragBegin(pos, startPos);
			dragged = ObjectAt(startPos);
			if (dragged) dragged.SendMessage("OnDragBegin");
		}
		if (dragging && pos != lastPos && OnDragMove != null) OnDragMove(pos, pos - lastPos);
		lastPos = pos;
		if (down) return;

		pressed = false;
		if (!dragging) { if (OnFingerTap != null) OnFingerTap(0, pos); return; }
		if (OnDragEnd != null) OnDragEnd(pos);
		if (dragged) dragged.SendMessage("OnDragEnd");
	}

	static GameObject ObjectAt(Vector2 screenPos)
	{
		RaycastHit hit;
		if (Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit)) return null;
		return hit.collider.gameObject;
	}
}
