// Stand-in for the gallery toolkit UniflowGallery is built on: the thumbnail behaviour (flips to
// the gallery's poses, zoom in and out), the recentering tween, its easing curves and the camera
// helpers. Poses and tweens move transforms only; nothing is drawn.
using System;
using UnityEngine;

public class UniflowThumbnail : MonoBehaviour
{
	public enum EThumbnailFlippingAnimation { Left, Right, Zoom }

	public bool isZoomed;
	UniflowGallery gallery;
	bool isSelected;
	Vector3 basePosition, poseOffset, poseRotation;
	Quaternion baseRotation;
	Vector3 fromPosition, toPosition;
	Quaternion fromRotation, toRotation;
	float elapsed, duration = -1;
	Action ended;

	public void Init(UniflowGallery gallery, int index)
	{
		this.gallery = gallery;
		basePosition = transform.localPosition;
		baseRotation = transform.localRotation;
	}

	public bool selected
	{
		get { return isSelected; }
		set { isSelected = value; if (value) Pose(gallery.centeredFlippingPosition, gallery.centeredFlippingRotation, false); }
	}

	public void Flip(EThumbnailFlippingAnimation animation, bool forceEndOfAnimation)
	{
		if (animation == EThumbnailFlippingAnimation.Left) Pose(gallery.leftFlippingPosition, gallery.leftFlippingRotation, forceEndOfAnimation);
		else if (animation == EThumbnailFlippingAnimation.Right) Pose(gallery.rightFlippingPosition, gallery.rightFlippingRotation, forceEndOfAnimation);
		else Pose(Vector3.zero, Vector3.zero, forceEndOfAnimation);
	}

	public void Replace(Vector3 localPosition)
	{
		basePosition = localPosition;
		Pose(poseOffset, poseRotation, true);
	}

	public void ZoomIn(Vector3 position, Quaternion rotation)
	{
		Transform parent = transform.parent;
		MoveTo(parent.InverseTransformPoint(position), Quaternion.Inverse(parent.rotation) * rotation, gallery.zoomingDuration, gallery.PostZoomInSetup);
	}

	public void ZoomOut(Vector3 position, Quaternion rotation)
	{
		Vector3 target = transform.localPosition;
		Quaternion targetRotation = transform.localRotation;
		transform.position = position;
		transform.rotation = rotation;
		MoveTo(target, targetRotation, gallery.zoomingDuration, gallery.PostZoomOutSetup);
	}

	void Pose(Vector3 offset, Vector3 euler, bool immediately)
	{
		poseOffset = offset;
		poseRotation = euler;
		MoveTo(basePosition + offset, Quaternion.Euler(euler) * baseRotation, immediately ? 0 : gallery.flippingDuration, null);
	}

	void MoveTo(Vector3 position, Quaternion rotation, float time, Action end)
	{
		fromPosition = transform.localPosition;
		fromRotation = transform.localRotation;
		toPosition = position;
		toRotation = rotation;
		elapsed = 0;
		duration = time;
		ended = end;
		if (time <= 0) Update();
	}

	void Update()
	{
		if (duration < 0) return;
		elapsed += Time.deltaTime;
		float k = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		transform.localPosition = Vector3.Lerp(fromPosition, toPosition, k);
		transform.localRotation = Lerp(fromRotation, toRotation, k);
		if (k < 1) return;
		duration = -1;
		if (ended != null) ended();
	}

	static Quaternion Lerp(Quaternion a, Quaternion b, float k)
	{
		float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
		Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * k, a.y + (sign * b.y - a.y) * k, a.z + (sign * b.z - a.z) * k, a.w + (sign * b.w - a.w) * k);
		float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}
}

// Tweens its object's local position from where it is to startPosition + finalPositionOffset.
public class UIEffectTransformRelativeCoords : MonoBehaviour
{
	public Vector3 startPosition;
	public Quaternion startRotation;
	public Vector3 finalPositionOffset;
	public float time;
	public float duration;
	public gkInterpolate.EaseType easing;
	public Action<bool> effectEndedDelegate;
	bool playing;
	Vector3 from;

	public bool isPlaying { get { return playing; } }

	public void Init()
	{
		startPosition = transform.localPosition;
		startRotation = transform.localRotation;
	}

	public void Pause() { playing = false; }

	public void Restart()
	{
		from = transform.localPosition;
		time = 0;
		playing = true;
	}

	void Update()
	{
		if (!playing) return;
		time += Time.deltaTime;
		float k = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
		transform.localPosition = Vector3.Lerp(from, startPosition + finalPositionOffset, gkInterpolate.Ease(easing, k));
		if (k < 1) return;
		playing = false;
		if (effectEndedDelegate != null) effectEndedDelegate(true);
	}
}

public class gkInterpolate
{
	public enum EaseType { EaseOutSine, EaseOutCirc }

	public static float Ease(EaseType type, float t)
	{
		return type == EaseType.EaseOutSine ? Mathf.Sin(t * Mathf.PI / 2) : Mathf.Sqrt(1 - (t - 1) * (t - 1));
	}
}

public static class UniflowUtils
{
	// Radians.
	public static float HorizontalFOV(Camera camera)
	{
		return 2 * Mathf.Atan(Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2) * camera.aspect);
	}

	// The distance at which the camera's view is this high.
	public static float DistanceToCameraFromFrustumHeight(Camera camera, float height)
	{
		return height / 2 / Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2);
	}

	// The distance at which the camera's view is this wide.
	public static float DistanceToCameraFromFrustumWidth(Camera camera, float width)
	{
		return width / 2 / Mathf.Tan(HorizontalFOV(camera) / 2);
	}
}
