/// <summary>
/// Easing functions for the tweens in GraphicUtils, called as (time, start, change, duration).
/// </summary>
public class Ease
{
	public enum Type { LINEAR }

	public delegate float EaseFunction (float t, float b, float c, float d);

	public static EaseFunction GetEase (Type type)
	{
		// LINEAR is the only type.
		return Linear;
	}

	private static float Linear (float t, float b, float c, float d)
	{
		return c * t / d + b;
	}
}
