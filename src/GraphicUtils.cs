/*
 * Provides coroutine tweens that animate UI graphic alpha, canvas group alpha, sprite alpha,
 * transform scale, world and local position, and graphic colour from a start to a target value
 * over a duration, after an optional delay. Each coroutine accumulates Time.deltaTime once per
 * frame, feeds the elapsed time to an easing function from Ease.GetEase (or to an AnimationCurve),
 * and waits for end of frame before the next step. The caller must run the returned enumerators,
 * for example with StartCoroutine. The Visible/Invisible helpers only fix the start and target of
 * the general alpha methods.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GraphicUtils
{
	/// <summary>
	/// Only values above 1 are clamped; a negative alpha is written unchanged. The colour is read,
	/// changed and written back because Color is a struct.
	/// </summary>
	public static void SetGraphicAlpha (Graphic image, float alpha)
	{
		Color color = image.color;
		if (alpha > 1) {
			alpha = 1;
		}
		color.a = alpha;
		image.color = color;
	}

	public static IEnumerator MakeGraphicVisibleInTime (Graphic image, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeGraphicAlphaInTime (image, 0, 1, easeType, duration, delay);
	}

	public static IEnumerator MakeGraphicInvisibleInTime (Graphic image, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeGraphicAlphaInTime (image, 1, 0, easeType, duration, delay);
	}

	/// <summary>
	/// The delay is waited even when duration is 0. The ease function is called as (elapsed, start,
	/// change, duration); fading from 1 to 0 passes a change of -1.
	/// </summary>
	public static IEnumerator MakeGraphicAlphaInTime (Graphic image, float initialAlpha = 0, float targetAlpha = 1, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		yield return new WaitForSeconds (delay);

		if (duration == 0) {
			SetGraphicAlpha (image, targetAlpha);
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			// On the last frame elapsed time can exceed duration, so the eased value may
			// overshoot. The assignment after the loop corrects this.
			SetGraphicAlpha (image, easef (actualTime, initialAlpha, targetAlpha - initialAlpha, duration));
			yield return new WaitForEndOfFrame ();
		}
		SetGraphicAlpha (image, targetAlpha);

	}

	/// <summary>
	/// A zero duration sets the target at once and skips the delay. Otherwise the initial scale is
	/// applied before the delay, so the object waits at that size. Z is always 1.
	/// </summary>
	public static IEnumerator MakeTransformScaleInTime (Transform transform, float initialScale = 0, float targetScale = 1, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		if (duration == 0) {
			transform.localScale = new Vector3 (targetScale, targetScale, 1);
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		float actualscale = 0.0f;
		transform.localScale = new Vector3 (initialScale, initialScale, 1);
		yield return new WaitForSeconds (delay);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			actualscale = easef (actualTime, initialScale, targetScale - initialScale, duration);
			// This clamps the last frame. With a duration of 1 and elapsed time 1.02, the scale is
			// set to the target instead of an eased value past it.
			if (actualTime > duration) {
				actualscale = targetScale;
			}
			transform.localScale = new Vector3 (actualscale, actualscale, 1);
			yield return new WaitForEndOfFrame ();
		}
		transform.localScale = new Vector3 (targetScale, targetScale, 1);
	}

	/// <summary>
	/// The callback runs after the final frame, or at once when the duration is 0. In the easing
	/// loop, the final frame snaps to the target once elapsed time passes the duration.
	/// </summary>
	public static IEnumerator MakeTransformPositionInTime (Transform transform, Vector3 initialPosition, Vector3 targetPosition, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0, Action callback = null)
	{
		if (duration == 0) {
			transform.position = targetPosition;
			if (callback != null) {
				callback ();
			}
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		transform.position = initialPosition;
		yield return new WaitForSeconds (delay);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			if (actualTime > duration) {
				transform.position = targetPosition;
			} else {
				// Each axis is eased separately with the same function and elapsed time, so all
				// three reach the target together.
				float x = easef (actualTime, initialPosition.x, targetPosition.x - initialPosition.x, duration);
				float y = easef (actualTime, initialPosition.y, targetPosition.y - initialPosition.y, duration);
				float z = easef (actualTime, initialPosition.z, targetPosition.z - initialPosition.z, duration);

				transform.position = new Vector3 (x, y, z);

			}

			yield return new WaitForEndOfFrame ();
		}
		if (callback != null) {
			callback ();
		}
	}

	/// <summary>
	/// The curve is sampled at elapsed time divided by duration. With a duration of 2 and 0.5
	/// seconds elapsed, it is evaluated at 0.25. The result is the blend factor between start and
	/// target.
	/// </summary>
	public static IEnumerator MakeTransformPositionInTime (Transform transform, Vector3 initialPosition, Vector3 targetPosition, AnimationCurve animationcurve, float duration = 1f, float delay = 0f)
	{
		if (duration == 0) {
			transform.position = targetPosition;
			yield break;
		}
		transform.position = initialPosition;
		yield return new WaitForSeconds (delay);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			if (actualTime > duration) {
				transform.position = targetPosition;
			} else {
				float blendStep = animationcurve.Evaluate (actualTime / duration);	
						
				// Mathf.Lerp clamps its factor to 0..1, so curve values outside that range stop at
				// the start or target position.
				float x = Mathf.Lerp (initialPosition.x, targetPosition.x, blendStep);
				float y = Mathf.Lerp (initialPosition.y, targetPosition.y, blendStep);
				float z = Mathf.Lerp (initialPosition.z, targetPosition.z, blendStep);

				transform.position = new Vector3 (x, y, z);

			}
					
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// This matches the world-space easing overload but writes localPosition and takes no callback.
	/// </summary>
	public static IEnumerator MakeTransformLocalPositionInTime (Transform transform, Vector3 initialPosition, Vector3 targetPosition, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		if (duration == 0) {
			transform.localPosition = targetPosition;
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		transform.localPosition = initialPosition;
		yield return new WaitForSeconds (delay);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			if (actualTime > duration) {
				transform.localPosition = targetPosition;
			} else {
				float x = easef (actualTime, initialPosition.x, targetPosition.x - initialPosition.x, duration);
				float y = easef (actualTime, initialPosition.y, targetPosition.y - initialPosition.y, duration);
				float z = easef (actualTime, initialPosition.z, targetPosition.z - initialPosition.z, duration);

				transform.localPosition = new Vector3 (x, y, z);
			}


			yield return new WaitForEndOfFrame ();
		}

	}

	/// <summary>
	/// All four channels, alpha included, are eased independently with the same function. A zero
	/// duration applies the target colour without waiting for the delay.
	/// </summary>
	public static IEnumerator ChangeColorInTime (Graphic graphic, Color initialColor, Color targetColor, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		if (duration == 0) {
			graphic.color = targetColor;
			yield break;
		}

		Ease.EaseFunction easef = Ease.GetEase (easeType);
		graphic.color = initialColor;
		yield return new WaitForSeconds (delay);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			if (actualTime > duration) {
				graphic.color = targetColor;
			} else {				
				float r = easef (actualTime, initialColor.r, targetColor.r - initialColor.r, duration);
				float g = easef (actualTime, initialColor.g, targetColor.g - initialColor.g, duration);
				float b = easef (actualTime, initialColor.b, targetColor.b - initialColor.b, duration);
				float a = easef (actualTime, initialColor.a, targetColor.a - initialColor.a, duration);

				graphic.color = new Color (r, g, b, a);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	public static IEnumerator MakeCanvasGroupVisibleInTime (CanvasGroup canvasG, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeCanvasGroupAlphaInTime (canvasG, 0f, 1f, easeType, duration, delay);
	}

	public static IEnumerator MakeCanvasGroupInvisibleInTime (CanvasGroup canvasG, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeCanvasGroupAlphaInTime (canvasG, 1f, 0f, easeType, duration, delay);
	}

	/// <summary>
	/// This has the same timing as the graphic alpha tween. It also takes a callback, run after the
	/// final value is set or right after the delay when the duration is 0.
	/// </summary>
	public static IEnumerator MakeCanvasGroupAlphaInTime (CanvasGroup canvasG, float initialAlpha = 0, float targetAlpha = 1, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0, Action callback = null)
	{
		yield return new WaitForSeconds (delay);
		if (duration == 0) {
			canvasG.alpha = targetAlpha;
			if (callback != null) {
				callback ();
			}
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			canvasG.alpha = easef (actualTime, initialAlpha, targetAlpha - initialAlpha, duration);
			yield return new WaitForEndOfFrame ();
		}
		canvasG.alpha = targetAlpha;
		if (callback != null) {
			callback ();
		}

	}

	public static IEnumerator MakeSpriteVisibleInTime (SpriteRenderer image, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeSpriteAlphaInTime (image, 0, 1, easeType, duration, delay);
	}

	public static IEnumerator MakeSpriteInvisibleInTime (SpriteRenderer image, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		return MakeSpriteAlphaInTime (image, 1, 0, easeType, duration, delay);
	}

	public static IEnumerator MakeSpriteAlphaInTime (SpriteRenderer image, float initialAlpha = 0, float targetAlpha = 1, Ease.Type easeType = Ease.Type.LINEAR, float duration = 1, float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		if (duration == 0) {
			SetSpriteAlpha (image, targetAlpha);
			yield break;
		}
		Ease.EaseFunction easef = Ease.GetEase (easeType);
		float actualTime = 0.0f;
		while (actualTime < duration) {
			actualTime += Time.deltaTime;
			SetSpriteAlpha (image, easef (actualTime, initialAlpha, targetAlpha - initialAlpha, duration));
			yield return new WaitForEndOfFrame ();
		}
		SetSpriteAlpha (image, targetAlpha);

	}

	/// <summary>
	/// This applies the same clamp-above-1 rule as SetGraphicAlpha, but to a SpriteRenderer's
	/// colour.
	/// </summary>
	public static void SetSpriteAlpha (SpriteRenderer image, float alpha)
	{
		Color color = image.color;
		if (alpha > 1) {
			alpha = 1;
		}
		color.a = alpha;
		image.color = color;
	}
}
