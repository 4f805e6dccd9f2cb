using System;
using System.Collections;
using System.Collections.Generic;

namespace Trident
{
	/// <summary>
	/// Orders strings by splitting each into runs of digits and runs of non-digits and comparing
	/// them run by run. Digit runs compare by numeric value, so "file2" sorts before "file10".
	/// </summary>
	public class AlphanumComparatorFast : IComparer, IComparer<string>
	{
		private static readonly AlphanumComparatorFast def = new AlphanumComparatorFast();

		public static AlphanumComparatorFast Default
		{
			get
			{
				return def;
			}
		}

		public virtual int Compare(object x, object y)
		{
			return Compare(x as string, y as string);
		}

		public int Compare(string s1, string s2)
		{
			// A null sorts before any string, and two nulls are equal.
			if (s1 == null)
			{
				if (s2 != null)
				{
					return -1;
				}
				return 0;
			}

			if (s2 == null)
			{
				return 1;
			}

			int len1 = s1.Length;
			int len2 = s2.Length;
			int marker1 = 0;
			int marker2 = 0;

			// Walk through two the strings with two markers.
			while (marker1 < len1 && marker2 < len2)
			{
				char ch1 = s1[marker1];
				char ch2 = s2[marker2];

				// Some buffers we can build up characters in for each chunk.
				char[] space1 = new char[len1];
				// Each buffer has the length of its whole string, so a run always fits.
				int loc1 = 0;
				char[] space2 = new char[len2];
				int loc2 = 0;

				// Walk through all following characters that are digits or
				// characters in BOTH strings starting at the appropriate marker.
				// Collect char arrays.
				do
				{
					// The first character is always taken, so every pass uses at least one
					// character from each string. The run goes on while each character matches the
					// first one in being a digit or not.
					space1[loc1++] = ch1;
					marker1++;

					if (marker1 >= len1)
					{
						break;
					}
					ch1 = s1[marker1];
				}
				while (Char.IsDigit(ch1) == Char.IsDigit(space1[0]));

				do
				{
					space2[loc2++] = ch2;
					marker2++;

					if (marker2 >= len2)
					{
						break;
					}
					ch2 = s2[marker2];
				}
				while (Char.IsDigit(ch2) == Char.IsDigit(space2[0]));

				// Convert collected char arrays to strings.
				string str1 = new string(space1);
				string str2 = new string(space2);

				int result;

				if (Char.IsDigit(space1[0]) && Char.IsDigit(space2[0]))
				{
					// Digit runs compare by value without parsing: once leading zeros are dropped,
					// a longer run is larger, and runs of equal length compare digit by digit.
					string thisNumericChunk = new string(space1, 0, loc1).TrimStart('0');
					string thatNumericChunk = new string(space2, 0, loc2).TrimStart('0');
					result = thisNumericChunk.Length != thatNumericChunk.Length
						? thisNumericChunk.Length.CompareTo(thatNumericChunk.Length)
						: string.CompareOrdinal(thisNumericChunk, thatNumericChunk);
				}
				else
				{
					// This is culture-sensitive string.CompareTo. It is also used when one run is
					// digits and the other is not.
					result = str1.CompareTo(str2);
				}

				if (result != 0)
				{
					return result;
				}
			}
			// When every compared run is equal, the shorter string sorts first. For example, "ab"
			// against "ab1" returns 2 - 3 = -1. The result is a length difference, not only -1, 0
			// or 1.
			return len1 - len2;
		}
	}
	public class AlphanumComparatorFast<T> : AlphanumComparatorFast, IComparer<T> where T : class
	{
		private readonly Func<T, string> converter;

		public AlphanumComparatorFast(Func<T, string> converter)
			: base()
		{
			this.converter = converter;
		}

		/// <summary>
		/// Nulls sort first, then objects that are not a T. The converter only ever sees T
		/// instances here.
		/// </summary>
		public override int Compare(object x, object y)
		{
			if (x == null)
			{
				if (y != null)
				{
					return -1;
				}
				return 0;
			}

			if (y == null)
			{
				return 1;
			}

			T xt = x as T;
			T yt = y as T;

			if (xt == null)
			{
				if (yt != null)
				{
					return -1;
				}
				return 0;
			}

			if (yt == null)
			{
				return 1;
			}

			return base.Compare(converter(xt), converter(yt));
		}

		/// <summary>
		/// There are no null checks here, so null items go straight to the converter.
		/// </summary>
		public int Compare(T x, T y)
		{
			return base.Compare(converter(x), converter(y));
		}
	}
	public static class AlphanumComparatorExtensions
	{
		public static void SortAlphanum<T>(this IList<T> list, Func<T, string> converter) where T : class
		{
			var converterAl = new AlphanumComparatorFast<T>(converter);
			// The list is sorted in place through the adapter. The cast throws if the list does
			// not also implement the non-generic IList.
			var alist = ArrayList.Adapter((IList)list);
			alist.Sort(converterAl);
		}

		public static IEnumerable<T> OrderAlphanum<T>(this IEnumerable<T> list, Func<T, string> converter)
		{
			// OrderBy is deferred and stable. Keys come from the converter and are compared with
			// the shared Default instance.
			var ordered = System.Linq.Enumerable.OrderBy(list, converter, AlphanumComparatorFast.Default);
			return ordered;
		}
	}
}
