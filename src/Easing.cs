/*
 * Computes eased values between a start and an end value over an animation time. Solution turns
 * the elapsed time into a 0..1 fraction and the span into a change amount. It then dispatches on
 * the Equations value to one of the static curve methods, which all share the signature (t current
 * time, b start, c change, d duration). Each InOut variant runs its In curve on the first half
 * with half the change, then its Out curve on the second half starting from the midpoint. The
 * class keeps no state beyond the two angle constants.
 */
using UnityEngine;

/// <summary>
/// <para>イージング関数実装</para>
/// </summary>
public class Easing
{
	/// <summary>
	/// Type of easing mode.
	/// </summary>
	public enum Equations
	{
		/// <summary>
		/// Solution maps each member here to the static method of the same name; a member added
		/// here without a matching case leaves Solution returning from unchanged.
		/// </summary>
		Linear,
	
		SineEaseIn,
		SineEaseOut,
		SineEaseInOut,

		QuadEaseIn,
		QuadEaseOut,
		QuadEaseInOut,

		CubicEaseIn,
		CubicEaseOut,
		CubicEaseInOut,

		QuartEaseIn,
		QuartEaseOut,
		QuartEaseInOut,

		QuintEaseIn,
		QuintEaseOut,
		QuintEaseInOut,

		ExpoEaseIn,
		ExpoEaseOut,
		ExpoEaseInOut,

		CircEaseIn,
		CircEaseOut,
		CircEaseInOut,

		ElasticEaseIn,
		ElasticEaseOut,
		ElasticEaseInOut,

		BackEaseIn,
		BackEaseOut,
		BackEaseInOut,

		BounceEaseIn,
		BounceEaseOut,
		BounceEaseInOut
	}

	/// <summary>
	/// Equals to PI/2.
	/// </summary>
	public static float pi_half = Mathf.PI / 2;

	/// <summary>
	/// Equals to PI*2.
	/// </summary>
	public static float pi_twice = Mathf.PI * 2;

	/// <summary>
	/// 指定されたイージング方式と値で更新を行う
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="equations">Equations.</param>
	/// <param name="time">Time.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="animeTime">Anime time.</param>
	public static float Solution( Easing.Equations equations , float time , float from , float to , float animeTime )
	{
		// 時間が0なら開始位置を返す
		if( time == 0 || animeTime == 0 ) {
			// Guards the division below: a zero animeTime would make t infinite or NaN, and a zero
			// time returns from exactly instead of relying on each curve to give b at 0.
			return from;
		}

		// t is the elapsed fraction and is not clamped, so a time beyond animeTime gives t above 1
		// and the curves extrapolate past to; for example time 3 of animeTime 2 gives t 1.5.
		float t = time / animeTime;
		float b = from;
		float c = to - from;
		// Because t is already normalised, every curve gets a duration of 1, and b + c equals to
		// at t = 1. Example with QuadEaseIn, time 0.5, from 10, to 20, animeTime 1: t is 0.5, c is
		// 10, and the result is 10 * 0.25 + 10 = 12.5.
		float d = 1;

		// Starts at from, so an enum value without a case below falls through the switch and
		// returns the start value.
		float result = from;
		switch( equations ) {
		case Easing.Equations.Linear:
			result = Linear( t , b , c , d );
			break;

		case Easing.Equations.SineEaseIn:
			result = SineEaseIn( t , b , c , d );
			break;
		case Easing.Equations.SineEaseOut:
			result = SineEaseOut( t , b , c , d );
			break;
		case Easing.Equations.SineEaseInOut:
			result = SineEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.QuadEaseIn:
			result = QuadEaseIn( t , b , c , d );
			break;
		case Easing.Equations.QuadEaseOut:
			result = QuadEaseOut( t , b , c , d );
			break;
		case Easing.Equations.QuadEaseInOut:
			result = QuadEaseInOut( t , b , c , d );
			break;

		case Easing.Equations.CubicEaseIn:
			result = CubicEaseIn( t , b , c , d );
			break;
		case Easing.Equations.CubicEaseOut:
			result = CubicEaseOut( t , b , c , d );
			break;
		case Easing.Equations.CubicEaseInOut:
			result = CubicEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.QuartEaseIn:
			result = QuartEaseIn( t , b , c , d );
			break;
		case Easing.Equations.QuartEaseOut:
			result = QuartEaseOut( t , b , c , d );
			break;
		case Easing.Equations.QuartEaseInOut:
			result = QuartEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.QuintEaseIn:
			result = QuintEaseIn( t , b , c , d );
			break;
		case Easing.Equations.QuintEaseOut:
			result = QuintEaseOut( t , b , c , d );
			break;
		case Easing.Equations.QuintEaseInOut:
			result = QuintEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.ExpoEaseIn:
			result = ExpoEaseIn( t , b , c , d );
			break;
		case Easing.Equations.ExpoEaseOut:
			result = ExpoEaseOut( t , b , c , d );
			break;
		case Easing.Equations.ExpoEaseInOut:
			result = ExpoEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.CircEaseIn:
			result = CircEaseIn( t , b , c , d );
			break;
		case Easing.Equations.CircEaseOut:
			result = CircEaseOut( t , b , c , d );
			break;
		case Easing.Equations.CircEaseInOut:
			result = CircEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.ElasticEaseIn:
			result = ElasticEaseIn( t , b , c , d );
			break;
		case Easing.Equations.ElasticEaseOut:
			result = ElasticEaseOut( t , b , c , d );
			break;
		case Easing.Equations.ElasticEaseInOut:
			result = ElasticEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.BackEaseIn:
			result = BackEaseIn( t , b , c , d );
			break;
		case Easing.Equations.BackEaseOut:
			result = BackEaseOut( t , b , c , d );
			break;
		case Easing.Equations.BackEaseInOut:
			result = BackEaseInOut( t , b , c , d );
			break;
		case Easing.Equations.BounceEaseIn:
			result = BounceEaseIn( t , b , c , d );
			break;
		case Easing.Equations.BounceEaseOut:
			result = BounceEaseOut( t , b , c , d );
			break;
		case Easing.Equations.BounceEaseInOut:
			result = BounceEaseInOut( t , b , c , d );
			break;
		}

		return (float)result;
	}

	/// <param name="t">Current time.</param>
	/// <param name="b">Start value.</param>
	/// <param name="c">Change value.</param>
	/// <param name="d">Duration time.</param>
	public static float Linear( float t , float b , float c , float d )
	{
		// Assume: t = 0 -> d
		return c * t / d + b;
	}

	/// <summary>
	/// The cosine falls from 1 to 0 over the quarter turn, so the result goes from -c + c + b = b
	/// at t = 0 to b + c at t = d, moving slowly at first.
	/// </summary>
	public static float SineEaseIn( float t , float b , float c , float d )
	{
		return -c * Mathf.Cos( t / d * pi_half ) + c + b;
	}

	/// <summary>
	/// The sine over 0..pi/2 is steepest at the start and flattens as it reaches b + c at t = d.
	/// </summary>
	public static float SineEaseOut( float t , float b , float c , float d )
	{
		return c * Mathf.Sin( t / d * pi_half ) + b;
	}

	/// <summary>
	/// Every InOut method follows this pattern. Before d/2, the In curve runs on doubled time with
	/// half the change; from d/2 on, the Out curve runs on t*2 - d starting from b + c/2. Example
	/// with d 1 and t 0.75: the Out curve is evaluated at time 0.5 from the midpoint.
	/// </summary>
	public static float SineEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return SineEaseIn( t * 2 , b , __c , d );
		} else {
			return SineEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float QuadEaseIn( float t , float b , float c , float d )
	{
		var _c = c;
		// The compound assignment t /= d happens before the second read of t, because C# evaluates
		// operands left to right, so this is c * (t/d)^2 + b.
		return _c * (t /= d) * t + b;
	}

	public static float QuadEaseOut( float t , float b , float c , float d )
	{
		var _c = -c;
		// Expands to -c * u * (u - 2) + b with u = t/d. At u 0.5 with c 10 and b 10 this is 10 *
		// 0.75 + 10 = 17.5, already past the linear midpoint.
		return _c * (t /= d) * (t - 2) + b;
	}

	public static float QuadEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return QuadEaseIn( t * 2 , b , __c , d );
		} else {
			return QuadEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float CubicEaseIn( float t , float b , float c , float d )
	{
		var _c = c;
		return _c * (t /= d) * t * t + b;
	}

	public static float CubicEaseOut( float t , float b , float c , float d )
	{
		var _c = c;
		// Shifting u = t/d to u - 1 makes the cube run from -1 to 0, and adding 1 turns that into
		// a factor from 0 to 1 that slows toward the end.
		return _c * ((t = t / d - 1) * t * t + 1) + b;
	}

	public static float CubicEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return CubicEaseIn( t * 2 , b , __c , d );
		} else {
			return CubicEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float QuartEaseIn( float t , float b , float c , float d )
	{
		var _c = c;
		return _c * (t /= d) * t * t * t + b;
	}

	public static float QuartEaseOut( float t , float b , float c , float d )
	{
		var _c = -c;
		// Uses the same shift as the cubic, but the even power needs the sign flip: -c * ((u -
		// 1)^4 - 1) gives b at u 0 and b + c at u 1.
		return _c * ((t = t / d - 1) * t * t * t - 1) + b;
	}

	public static float QuartEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return QuartEaseIn( t * 2 , b , __c , d );
		} else {
			return QuartEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float QuintEaseIn( float t , float b , float c , float d )
	{
		var _c = c;
		return _c * (t /= d) * t * t * t * t + b;
	}

	public static float QuintEaseOut( float t , float b , float c , float d )
	{
		var _c = c;
		// An odd power like the cubic, so no sign flip is needed: (u - 1)^5 + 1 goes from 0 to 1.
		return _c * ((t = t / d - 1) * t * t * t * t + 1) + b;
	}

	public static float QuintEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return QuintEaseIn( t * 2 , b , __c , d );
		} else {
			return QuintEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float ExpoEaseIn( float t , float b , float c , float d )
	{
		// The exponential never reaches zero, so t == 0 returns b exactly; at t = 0 the formula
		// alone would give b + c * 2^-10, about 0.001 of the change.
		return (t != 0) ?
			c * Mathf.Pow( 2 , 10 * (t / d - 1) ) + b
			: b;
	}

	public static float ExpoEaseOut( float t , float b , float c , float d )
	{
		// Mirror of ExpoEaseIn: 1 - 2^(-10 t/d) stops short of 1 at t = d, so the end returns b +
		// c exactly. The test is exact float equality, so times merely close to d still use the
		// formula.
		return (t == d) ?
			b + c
			: c * (-Mathf.Pow( 2 , -10 * t / d ) + 1) + b;
	}

	public static float ExpoEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return ExpoEaseIn( t * 2 , b , __c , d );
		} else {
			return ExpoEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float CircEaseIn( float t , float b , float c , float d )
	{
		var _c = -c;
		var _a = 1;
		// A quarter circle: -c * (sqrt(1 - u^2) - 1) + b rises from b to b + c. For u above 1 the
		// square root argument is negative and Mathf.Sqrt returns NaN, so t must stay within 0..d
		// here.
		return _c * (Mathf.Sqrt( _a - (t /= d) * t ) - 1) + b;
	}

	public static float CircEaseOut( float t , float b , float c , float d )
	{
		var _c = c;
		var _a = 1;
		// Shifting u by -1 makes sqrt(1 - (u - 1)^2) go from 0 at u 0 to 1 at u 1.
		return _c * Mathf.Sqrt( _a - (t = t / d - 1) * t ) + b;
	}

	public static float CircEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return CircEaseIn( t * 2 , b , __c , d );
		} else {
			return CircEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float ElasticEaseIn( float t , float b , float c , float d )
	{
		// t becomes the fraction t/d here. The exact end returns b + c, because the decaying sine
		// does not land on the end value by itself.
		if( (t = t / d) == 1 ) {
			return b + c;
		}

		// The oscillation period is 0.3 of the duration, and the phase shift is a quarter of that
		// period so the sine term starts at zero; the amplitude equals c.
		var _p = d * .3f;
		var _s = _p / 4;
		var _c = c;
		var _a = 2;
		var _b = 10;
		// After t -= 1, the envelope 2^(10 t) is 2^-10 at the start and 1 at the end, so the
		// oscillations grow toward the end.
		return -(_c * Mathf.Pow( _a , _b * (t -= 1) ) * Mathf.Sin( (t * d - _s) * pi_twice / _p )) + b;
	}

	public static float ElasticEaseOut( float t , float b , float c , float d )
	{
		if( (t = t / d) == 1 ) {
			return b + c;
		}

		var _p = d * .3f;
		var _s = _p / 4;
		// The envelope 2^(-10 t) shrinks from 1, so the swings around b + c die down as t
		// approaches 1.
		return (c * Mathf.Pow( 2 , -10 * t ) * Mathf.Sin( (t * d - _s) * pi_twice / _p ) + c + b);
	}

	public static float ElasticEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return ElasticEaseIn( t * 2 , b , __c , d );
		} else {
			return ElasticEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float BackEaseIn( float t , float b , float c , float d )
	{
		var _c = c;
		var _a = 1.70158f;
		// The factor ((a + 1)u - a) stays negative until u = a/(a+1), about 0.63, so the value
		// first dips below b. At u 0.5 it is b - 0.0877 c before it rises to b + c at u 1.
		return _c * (t /= d) * t * ((_a + 1) * t - _a) + b;
	}

	public static float BackEaseOut( float t , float b , float c , float d )
	{
		var _c = c;
		var _a = 1.70158f;
		// Mirror of BackEaseIn on u - 1: the value overshoots past b + c and settles on it when u
		// is 1.
		return _c * ((t = t / d - 1) * t * ((_a + 1) * t + _a) + 1) + b;
	}

	public static float BackEaseInOut( float t , float b , float c , float d )
	{
		float __c = c / 2;
		if( t < d / 2 ) {
			return BackEaseIn( t * 2 , b , __c , d );
		} else {
			return BackEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}

	public static float BounceEaseIn( float t , float b , float c , float d )
	{
		// Reverses BounceEaseOut in both time and value. Evaluating it at d - t from 0 and
		// subtracting from c moves the bounces to the start: at t 0 the inner call returns c,
		// giving b, and at t d it returns 0, giving b + c.
		return c - BounceEaseOut( d - t , 0 , c , d ) + b;
	}

	public static float BounceEaseOut( float t , float b , float c , float d )
	{
		// Four parabolic segments share the coefficient 7.5625. The first rises from 0 to about c
		// at u 0.3636, since 7.5625 * 0.3636^2 is about 1.0. Each later segment starts and ends at
		// about c, with its low point at the subtracted centre worth 0.75, 0.9375 and 0.984375 of
		// c.
		if( (t /= d) < 0.363636f ) {
			return c * (7.5625f * t * t) + b;
		} else if( t < 0.727272f ) {
			var _c = c;
			var _a = 7.5625f;
			return _c * (_a * (t -= 0.545454f) * t + .75f) + b;
		} else if( t < 0.90909f ) {
			var _c = c;
			var _a = 7.5625f;
			return _c * (_a * (t -= 0.818181f) * t + .9375f) + b;
		} else {
			var _c = c;
			var _a = 7.5625f;
			return _c * (_a * (t -= 0.954545f) * t + .984375f) + b;
		}
	}

	public static float BounceEaseInOut( float t , float b , float c , float d )
	{
		// Uses the shared InOut split; the first half calls BounceEaseIn, which applies its own d
		// - t mirroring to the doubled time.
		float __c = c / 2;
		if( t < d / 2 ) {
			return BounceEaseIn( t * 2 , b , __c , d );
		} else {
			return BounceEaseOut( t * 2 - d , b + __c , __c , d );
		}
	}
}
