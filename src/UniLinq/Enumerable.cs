/*
 * Wraps System.Linq's OrderBy, OrderByDescending and ThenByDescending so their results carry
 * UniLinq's own IOrderedEnumerable type. Each result holds the System.Linq ordered sequence.
 * ThenByDescending casts its source back to that wrapper to extend the sort, and enumeration hands
 * straight to the wrapped sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	public interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
	{
	}

	/// <summary>
	/// The ordering operators, handing on to System.Linq.
	/// </summary>
	public static class Enumerable
	{
		public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return new OrderedEnumerable<TSource>(System.Linq.Enumerable.OrderBy(source, keySelector));
		}

		public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return new OrderedEnumerable<TSource>(System.Linq.Enumerable.OrderByDescending(source, keySelector));
		}

		public static IOrderedEnumerable<TSource> ThenByDescending<TSource, TKey>(this IOrderedEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			// The source must be a wrapper made by these methods, since the cast reads its
			// System.Linq ordering. Elements whose earlier keys tie are then ordered by this key,
			// largest first.
			return new OrderedEnumerable<TSource>(System.Linq.Enumerable.ThenByDescending(((OrderedEnumerable<TSource>)source).ordered, keySelector));
		}

		sealed class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
		{
			/// <summary>
			/// Kept so ThenByDescending can add a key to this sort.
			/// </summary>
			public readonly System.Linq.IOrderedEnumerable<TElement> ordered;

			public OrderedEnumerable(System.Linq.IOrderedEnumerable<TElement> ordered)
			{
				this.ordered = ordered;
			}

			public IEnumerator<TElement> GetEnumerator()
			{
				return ordered.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
