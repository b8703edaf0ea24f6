/*
 * Static coroutine helpers that tween a transform's position, scale or rotation, or the alpha or
 * colour of a sprite, particle system, text, image or bare Color, toward a target. Most of them
 * capture the start value, add a frame time divided by duration to a progress value t every frame,
 * apply a clamped interpolation, yield once, and invoke the optional callback after the loop. They
 * are static IEnumerators, so a caller runs them with StartCoroutine on some MonoBehaviour, as
 * NewUpdateInfo does with _ZoomTo. Destroying or deactivating that runner's object ends the tween
 * before its callback runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Actions : MonoBehaviour
{
	public static IEnumerator _MoveWithFixedTime (GameObject gameObject, Vector3 position, float duration, System.Action callBack = null)
	{
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0.0f;
		while (t < 1) {
			// Progress per frame is a fixed fixedDeltaTime/duration whatever the real frame time,
			// so the move takes about duration/fixedDeltaTime frames: with fixedDeltaTime 0.02 and
			// duration 1, roughly 50 frames, which is shorter in real time at high frame rates.
			t += Time.fixedDeltaTime / duration;
			gameObject.transform.localPosition = Vector3.Lerp (startPosition, position, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _Move (GameObject gameObject, Vector3 position, float duration, System.Action callBack = null)
	{
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			// Vector3.Lerp clamps t to 0..1, so the last step lands exactly on position even when
			// t overshoots; e.g. duration 0.5 with 0.016 s frames reaches t 1.024 on frame 32 and
			// still sets position.
			gameObject.transform.localPosition = Vector3.Lerp (startPosition, position, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _MoveRigidBody (Rigidbody rb, Vector3 position, float duration, System.Action callBack = null)
	{
		// Works in world space through transform.position, unlike the localPosition moves above.
		Vector3 startPosition = rb.transform.position;
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			rb.MovePosition (Vector3.Lerp (startPosition, position, t));
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo (GameObject obj, float aValue, float aTime, System.Action callBack = null)
	{
		// RGB is captured once here, so a tint change made by other code during the fade is
		// overwritten each frame; only alpha moves from its starting value to aValue.
		Color c = obj.GetComponent<SpriteRenderer> ().color;
		float alpha = obj.GetComponent<SpriteRenderer> ().color.a;
		var t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / aTime;
			Color newColor = new Color (c.r, c.g, c.b, Mathf.Lerp (alpha, aValue, t));
			obj.GetComponent<SpriteRenderer> ().color = newColor;
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo (ParticleSystem obj, float aValue, float aTime, System.Action callBack = null)
	{
		// startColor applies to particles as they are emitted, so particles already alive keep the
		// alpha they started with.
		float alpha = obj.startColor.a;
		for (float t = 0.0f; t < 1;) {
			t += Time.deltaTime / aTime;
			obj.startColor = new Color (obj.startColor.r, obj.startColor.g, obj.startColor.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo (Text text, float aValue, float duration, System.Action callBack = null)
	{
		// Unlike the SpriteRenderer overload, RGB is reread from text.color every frame, so
		// concurrent tint changes survive; only the start alpha is fixed.
		float alpha = text.color.a;
		for (float t = 0.0f; t < 1;) {
			t += Time.deltaTime / duration;
			text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo (TextMesh text, float aValue, float duration, System.Action callBack = null)
	{
		float alpha = text.color.a;
		for (float t = 0.0f; t < 1;) {
			t += Time.deltaTime / duration;
			text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _FadeTo (Image image, float aValue, float duration, System.Action callBack = null)
	{
		float alpha = image.color.a;
		for (float t = 0.0f; t < 1;) {
			t += Time.deltaTime / duration;
			image.color = new Color (image.color.r, image.color.g, image.color.b, Mathf.Lerp (alpha, aValue, t));
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Color is a struct passed by value, so only the local copy changes; callers see each step
	/// solely through onFade, e.g. onFade = c =&gt; someImage.color = c.
	/// </summary>
	public static IEnumerator _FadeTo (Color image, float aValue, float duration, System.Action callBack = null, System.Action<Color> onFade = null)
	{
		float alpha = image.a;
		for (float t = 0.0f; t < 1;) {
			t += Time.deltaTime / duration;
			image = new Color (image.r, image.g, image.b, Mathf.Lerp (alpha, aValue, t));
			if (onFade != null) {
				onFade (image);
			}
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _ZoomTo (GameObject gameObject, Vector3 scale, float duration, System.Action callBack = null)
	{
		Vector3 startScale = gameObject.transform.localScale;
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			gameObject.transform.localScale = Vector3.Lerp (startScale, scale, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _ChangeColor (Image g, Color targetColor, float duration, System.Action callBack = null)
	{
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			// Lerps from the current colour rather than a captured start, so each frame covers
			// fraction t of what remains, a fast-then-slow approach; once t reaches 1 the clamped
			// Lerp sets targetColor exactly.
			g.color = Color.Lerp (g.color, targetColor, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _ChangeColor (GameObject obj, Color targetColor, float aTime, System.Action callBack = null)
	{
		for (float t = 0.0f; t < 1; t += Time.deltaTime / aTime) {
			obj.GetComponent<SpriteRenderer> ().color = Color.Lerp (obj.GetComponent<SpriteRenderer> ().color, targetColor, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _RotateTo (GameObject obj, Vector3 target, float duration, System.Action callBack = null)
	{
		Quaternion startRotation = obj.transform.rotation;
		// target is Euler angles in degrees, converted once; Slerp follows the shortest arc, so a
		// target 350 degrees around one axis turns 10 degrees the other way.
		Quaternion targetRotation = Quaternion.Euler (target);
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _RotateTo (GameObject obj, Quaternion target, float duration, System.Action callBack = null)
	{
		Quaternion startRotation = obj.transform.rotation;
		Quaternion targetRotation = target;
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	public static IEnumerator _RotateBy (GameObject obj, Vector3 target, float duration, System.Action callBack = null)
	{
		Quaternion startRotation = obj.transform.rotation;
		// Multiplying on the right applies the offset in the object's own axes; e.g. (0, 90, 0)
		// turns it 90 degrees about its local up axis from wherever it starts.
		Quaternion targetRotation = startRotation * Quaternion.Euler (target);
		float t = 0.0f;
		while (t < 1) {
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp (startRotation, targetRotation, t);
			yield return null;
		}

		if (callBack != null) {
			callBack ();
		}
	}

	/// <summary>
	/// Never finishes and takes no callback: it rotates speed degrees per second about
	/// rotateDirection in local space until the coroutine is stopped.
	/// </summary>
	public static IEnumerator _RotateAlways (GameObject g, Vector3 rotateDirection, float speed)
	{
		while (true) {
			g.transform.Rotate (rotateDirection, speed * Time.deltaTime);
			yield return true;
		}
	}
}
