using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace SytaDor.Util {
	public static class EnumExtensions {
		[AttributeUsage(AttributeTargets.All)]
		public sealed class DescriptionForGuiAttribute : DescriptionAttribute {
			public DescriptionForGuiAttribute() { }

			public DescriptionForGuiAttribute(string description) : base(description) { }
		}

		/// <summary>
		/// A separate cache and lock are kept for plain descriptions and GUI descriptions. Each
		/// cache maps an enum type name to a map from member name to description.
		/// </summary>
		private static readonly Dictionary<string, Dictionary<string, string>> enumDescriptionCache = new Dictionary<string, Dictionary<string, string>>();
		private static readonly ReaderWriterLockSlim enumDescriptionCacheLock = new ReaderWriterLockSlim();

		private static readonly Dictionary<string, Dictionary<string, string>> enumDescriptionForGuiCache = new Dictionary<string, Dictionary<string, string>>();
		private static readonly ReaderWriterLockSlim enumDescriptionForGuiCacheLock = new ReaderWriterLockSlim();

		/// <summary>
		/// Convenience method for obtaining the attribute Description of an enum. If the enum element doesn't have a Description attribute, the enum name is returned.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		public static string DescriptionAttr<T>(this T source) {
			return EnumToString(source);
		}

		/// <summary>
		/// Convenience method for obtaining the attribute DescriptionForGuiAttribute of an enum. If the enum element doesn't have a DescriptionForGuiAttribute, the enum name is returned.  I.e. it ensures that you always get a readable name.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		public static string DescriptionForGuiAttr<T>(this T source) {
			return EnumToString(source, true);
		}

		/// <summary>
		/// Converts an Enum to its string representation by using its DescriptionAttribute.
		/// This method caches lookups, so performance impact is minimal.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="enumMember">Enum member.</param>
		/// <param name="getGuiDescription"></param>
		/// <returns>The human-readable description of an enum member. If the enum member doesn't have a Description attribute, the enum name is returned.</returns>
		public static string EnumToString<T>(T enumMember, bool getGuiDescription = false) {
			// Begins with the member name, so any member without a suitable attribute is described
			// by its own name.
			string description = enumMember.ToString();
			Type enumType = typeof(T);
			bool retrievedDescriptionFromCache = false;

			Dictionary<string, Dictionary<string, string>> cacheDict = getGuiDescription ? enumDescriptionForGuiCache : enumDescriptionCache;
			ReaderWriterLockSlim cacheLock = getGuiDescription ? enumDescriptionForGuiCacheLock : enumDescriptionCacheLock;

			Dictionary<string, string> memberCache;

			string key = enumType.ToString();

			// The read lock covers only the cache lookup. A miss is resolved outside the lock, so
			// two threads can both compute the same entry, which is harmless because the result is
			// the same.
			cacheLock.EnterReadLock();
			string cachedDescription;
			if(cacheDict.TryGetValue(key, out memberCache) && memberCache.TryGetValue(description, out cachedDescription)) {
				//Retrieve from cache
				retrievedDescriptionFromCache = true;
				description = cachedDescription;
			}

			cacheLock.ExitReadLock();

			if(!retrievedDescriptionFromCache) {
				//Retrieve from attributes
				FieldInfo field = enumType.GetField(description);
				// Values that are not defined, such as combined flags or out-of-range numbers,
				// have no field. Their ToString text is returned and is not cached.
				if(field == null) {
					return description;
				}
				else {
					DescriptionAttribute[] descriptionAttributes = (DescriptionAttribute[]) field.GetCustomAttributes(typeof(DescriptionAttribute), false);

					//Check if retrieving GUI description
					foreach(var attr in descriptionAttributes) {
						// In GUI mode only DescriptionForGuiAttribute is accepted. When none is
						// present the member name is kept.
						if(getGuiDescription) {
							//Multiple description attributes are defined - use the GuiDescription one when calling this method
							if(attr is DescriptionForGuiAttribute) {
								description = attr.Description;
								break;
							}
							else {
								continue;
							}
						}

						//Getting non-GUI description -- Any type of Description can be used
						if(!attr.GetType().IsSubclassOf(typeof(DescriptionAttribute))) {
							description = attr.Description;
							break;
						}
					}

					cacheLock.EnterWriteLock();
					// Checks again under the write lock, because another thread may have created
					// the type's entry after the read lock was released.
					if(!cacheDict.TryGetValue(key, out memberCache)) {
						//Member doesn't exist in cache pre-lock - create a new entry
						memberCache = new Dictionary<string, string>();
						cacheDict.Add(key, memberCache);
					}

					// Uses an indexer rather than Add, so a racing thread writing the same key
					// does not cause an exception.
					memberCache[enumMember.ToString()] = description;
					cacheLock.ExitWriteLock();
				}
			}

			return description;
		}

		/// <summary>
		/// Get all members of an Enum
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static List<T> GetEnumMembers<T>() where T : struct {
			return Enum.GetValues(typeof(T)).Cast<T>().ToList();
		}

		/// <summary>
		/// Converts an enum's human readable description back to the actual enum.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source">An enum's human readable description.</param>
		/// <param name="ignoreCase">Whether or not to ignore case. Not used.</param>
		/// <returns>The parsed value as Enum if found. Throws an ArgumentException if the human readable parameter does not match any Enum's Description.</returns>
		public static T ConvertToEnum<T>(this string source, bool ignoreCase = false) where T : struct {
			return StringToEnum<T>(source);
		}

		/// <summary>
		/// Gets an enum value by the enum's human readable description.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source">An enum's human readable description.</param>
		/// <param name="result">The enum result, if found, otherwise ignored.</param>
		/// <param name="ignoreCase">Whether or not to ignore case. Not used.</param>
		/// <returns>True if the enum was found, otherwise false.</returns>
		public static bool TryConvertToEnum<T>(this string source, out T result, bool ignoreCase = false) where T : struct {
			return TryStringToEnum(source, out result);
		}

		/// <summary>
		/// Matches against the plain description of each member, or its name when there is none,
		/// using a case-sensitive comparison. The ignoreCase flag is never applied. When two
		/// members share a description, the first in GetValues order wins.
		/// </summary>
		public static T StringToEnum<T>(string source, bool ignoreCase = false) where T : struct {
			List<T> members = GetEnumMembers<T>();
			int index = members.FindIndex(item => DescriptionAttr<T>(item) == source);
			if(index == -1) {
				throw new ArgumentException("Unable to convert string \"" + source + "\" to enum.");
			}
			else {
				return members[index];
			}
		}

		/// <summary>
		/// Any other exception, such as a null source leading to an invalid type argument, is not
		/// caught here.
		/// </summary>
		public static bool TryStringToEnum<T>(string source, out T result, bool ignoreCase = false) where T : struct {
			try {
				result = EnumExtensions.StringToEnum<T>(source);
				return true;
			}
			catch(ArgumentException) {
				result = default(T);
				return false;
			}
		}

		public static T IntToEnum<T>(int source) where T : struct {
			// Only values defined exactly in the enum are accepted, so combinations of Flags
			// values are rejected.
			if(Enum.IsDefined(typeof(T), source)) {
				return (T) Enum.ToObject(typeof(T), source);
			}
			else {
				throw new ArgumentException("Unable to convert int \"" + source + "\" to enum.");
			}
		}

		public static bool TryIntToEnum<T>(int source, out T result) where T : struct {
			try {
				result = EnumExtensions.IntToEnum<T>(source);
				return true;
			}
			catch(ArgumentException) {
				result = default(T);
				return false;
			}
		}

		public static T ConvertToEnum<T>(this int source) where T : struct {
			return EnumExtensions.IntToEnum<T>(source);
		}

		public static bool TryConvertToEnum<T>(this int source, out T result) where T : struct {
			return EnumExtensions.TryIntToEnum(source, out result);
		}
	}
}
