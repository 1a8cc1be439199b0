/*
 * LINQ helpers that return the element with the smallest or largest key, or the int nearest a
 * target.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public static class IEnumerableExtensions
{
	public static TSource FindMin<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource,TResult> selector) {
		// Min is recomputed for each element tested; the first match wins, and an empty source
		// gives default.
		return self.FirstOrDefault(x => selector(x).Equals(self.Min(selector)));
	}

	public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource,TResult> selector) {
		return self.FirstOrDefault(x => selector(x).Equals(self.Max(selector)));
	}

	public static int Nearest(this IEnumerable<int> self, int target) {
	    //指定値との差の最小値を求める
	    var minDiff = self.Min(c => Math.Abs(c - target));

	    //最小値が複数ある場合は、最初の値を返す
	    return self.First(c => Math.Abs(c - target) == minDiff);
	}
}
