using System;
using System.Collections;
using System.ServiceModel.Discovery;
using System.Collections.Generic;
using System.Linq;

namespace Utilities.DorveTo
{
	/// <summary>
	/// This class contains methods and constructs to provide helper methods for comparing various objects.
	/// </summary>
	public static class EqualityUtilities
	{
		/// <summary>
		/// Compares two objects using the Object.Equals method. Two null objects are equal.
		/// </summary>
		/// <param name="left">The left object.</param>
        /// <param name="right">The right object.</param>
		/// <returns>The result of the equality check.</returns>
		public static bool AreEquals(object left, object right)
		{
			return left == null && right == null || left != null && AreEquals(left, right, object.Equals);
		}

		/// <summary>
		/// Combares the DateTime structures regardless of milliseconds (comparison to the second).
		/// </summary>
		/// <param name="left">The left DateTime structure.</param>
		/// <param name="right">The right DateTime structure</param>
		/// <returns>
        /// Returns true if both structures are equal to the second.
        /// </returns>
		public static bool AreEquals(DateTime left, DateTime right)
		{
			return left.Year == right.Year && left.Month == right.Month && left.Day == right.Day && left.Hour == right.Hour && left.Minute == right.Minute && left.Second == right.Second;
		}

		/// <summary>
		/// Compares two object collections using the Object.Equals method.
		/// </summary>
		/// <param name="left">The left IEnumerable.</param>
        /// <param name="right">The right IEnumerable.</param>
		public static bool AreEquals(IEnumerable left, IEnumerable right)
		{
			return AreEquals(left, right, object.Equals);
		}

		/// <summary>
		/// Compares two IEnumerable structures (such as arrays) of objects to validate their equality using the provided delegate.
		/// </summary>
		/// <param name="left">The left IEnumerable.</param>
		/// <param name="right">The right IEnumerable.</param>
		/// <param name="equals">The delegate to be used for comparing the objects equality.</param>
		public static bool AreEquals(IEnumerable left, IEnumerable right, EqualsDelegate equals)
		{
			List<object> leftObjects = CollectionUtilities.ToGenericList(left);
			List<object> rightObjects = CollectionUtilities.ToGenericList(right);

			return AreEquals(leftObjects, rightObjects, equals);
		}

		/// <summary>
		/// Compares two IEnumerable structures (such as arrays) of a specified type of objects using the Object.Equals method.
		/// </summary>
		/// <typeparam name="T">The type to be used for comparing both objects.</typeparam>
		/// <param name="left">The left IEnumerable.</param>
		/// <param name="right">The right IEnumerable.</param>
		public static bool AreEquals<T>(IEnumerable<T> left, IEnumerable<T> right)
		{
			return AreEquals(left, right, object.Equals);
		}

		/// <summary>
		/// Compares two IEnumerable structures (such as arrays) of a specified type of objects using the provided equals delegate.
		/// </summary>
		/// <typeparam name="T">The type to be used for comparing both objects.</typeparam>
		/// <param name="left">The left IEnumerable.</param>
		/// <param name="right">The right IEnumerable.</param>
		/// <param name="equals">The delegate to be used for comparing the objects equality.</param>
		/// <returns>
        /// Returns true if the objects in both collections are identical.
        /// Returns false otherwise or if any of the collections is null but not both.
        /// </returns>
		public static bool AreEquals<T>(IEnumerable<T> left, IEnumerable<T> right, EqualsDelegate equals)
		{
			if (left == null && right == null)
			{
				return true;
			}
			if (left == null)
			{
				return false;
			}
			if (right == null || left.Count<T>() != right.Count<T>())
			{
				return false;
			}
			using (IEnumerator<T> enumerator = left.GetEnumerator())
			using (IEnumerator<T> enumerator2 = right.GetEnumerator())
			{
			while (enumerator.MoveNext())
			{
				enumerator2.MoveNext();
				T current = enumerator.Current;
				T other = enumerator2.Current;
				if (current != null && !equals(current, other))
				{
					return false;
				}
				if (current == null && other != null && !equals(other, current))
				{
					return false;
				}
			}
			}
			return true;
		}

        public static bool AreEquals(object left, object right, EqualsDelegate equals)
        {
            return ((left == null) && (right == null)) || equals(left, right);
        }

		/// <summary>
		/// EqualsDelegate is a delegate used to compare two objects.
		/// </summary>
		public delegate bool EqualsDelegate(object left, object right);
	}
}
