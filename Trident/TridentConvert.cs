using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Trident.Threading;  // for the lock wrapper classes
using System.ServiceProcess;
using System.ServiceProcess.Design;


namespace Trident {
    public static class TridentConvert {

        // Speed Conversions

        public static double mps2knots(double mps) {
            double knots = 0;

            // 1.94384449 knots per m/s is 3600 / 1852, since a knot is one nautical mile of 1852 m
            // per hour.
            knots = mps * 1.94384449;

            return knots;
        }

        public static double knots2mps(double knots) {
            double mps = 0;

            mps = knots / 1.94384449;

            return mps;
        }

        public static double mps2mph(double mps) {
            double mph = 0;

            // One mph is exactly 0.44704 m/s.
            mph = mps / 0.44704;

            return mph;
        }

        public static double mph2mps(double mph) {
            double mps = 0;

            mps = mph * 0.44704;

            return mps;
        }

        public static double mps2kph(double mps) {
            double kph = 0;

            // 1 mps = 3.6 kph
            kph = mps * (3600.0 / 1000);

            return kph;
        }

        public static double kph2mps(double kph) {
            double mps = 0;

            mps = kph / (3600.0 / 1000);

            return mps;
        }

        public static double knots2kph(double knots) {
            return knots * 1.852;
        }

        public static double kph2knots(double kph) {
            return kph / 1.852;
        }

        public static double knots2mph(double knots) {
            return knots * 1.15077945;
        }

        public static double mph2knots(double knots) {
            return knots / 1.15077945;
        }

        // This function will convert a list of numbers to a short string displaying ranges of
        // integers.  Example input {1, 2, 3, 4, 6, 8, 9, 10} will convert to "1-4,6,8-10"
        public static string IntegersToRangeString<T>(this IEnumerable<T> input) where T : struct, IConvertible {
            var result = new StringBuilder();
            // Values are widened to long and sorted, so input order does not matter. Duplicates
            // are not removed, and each one is printed after a comma.
            var values = input.Select(val => val.To<long, T>()).OrderBy(val => val).ToList();
            int sameSequenceCount = 0;
            bool started = false;

            for (int i = 0; i < values.Count; i++) {
                if (!started) {
                    result.Append(values[i]);
                    started = true;
                } else if (values[i] - 1 != values[i-1]) {
                    // The values are not sequential, so first we check to see if we're at the end of a longer sequence.  If we are, we add the last element
                    // of that sequence and then the next element of the list.  Otherwise we add the next element of the list.
                    if (sameSequenceCount > 0) {
                        result.Append('-');
                        result.Append(values[i - 1]);
                        sameSequenceCount = 0;
                    }
                    result.Append(',');
                    result.Append(values[i]);
                } else if (i == values.Count - 1) {
                    // We're on the last iteration of the list, so if we're in the middle of a sequence of integers, we add the "-"
                    // and the last element of the list.  If not, we just add the last element.
                    if (sameSequenceCount > 0) {
                        result.Append('-');
                        result.Append(values[i]);
                    } else {
                        result.Append(',');
                        result.Append(values[i]);
                    }
                } else {
                    // The last value was the same sequence as this one, so we increment the counter so that we know to print the '-'
                    sameSequenceCount++;
                }
            }

            return result.ToString();
        }


        #region Direction Functions

        public static string HeadingToDirection(int heading) {
            var result = string.Empty;

            // Only the exact multiples of 45 get one- or two-letter names; anything between them
            // gets the three-letter name for that quadrant, so 30 gives "NNE" and 100 gives "ESE".
            // Negative headings fall into "NNE", and values above 360 return an empty string.
            if (heading == 0)
                result = "N";
            else if (heading == 360)
                result = "N";
            else if (heading == 45)
                result = "NE";
            else if (heading == 90)
                result = "E";
            else if (heading == 135)
                result = "SE";
            else if (heading == 180)
                result = "S";
            else if (heading == 225)
                result = "SW";
            else if (heading == 270)
                result = "W";
            else if (heading == 315)
                result = "NW";
            else if (heading < 45)
                result = "NNE";
            else if (heading < 90)
                result = "ENE";
            else if (heading < 135)
                result = "ESE";
            else if (heading < 180)
                result = "SSE";
            else if (heading < 225) 
                result = "SSW";
            else if (heading < 270)
                result = "WSW";
            else if (heading < 315)
                result = "WNW";
            else if (heading < 360)
                result = "NNW";
            
            return result;
        }

        #endregion

        public static double meters2feet(double meters) {
            double feet = 0;

            // One foot is exactly 0.3048 m.
            feet = meters / .3048;

            return feet;
        }
        
        

        // This function will return the Description attribute of an enum
        // (i.e. the string PAL would be returned for PAL("PAL"))(i.e. StopMode.PAL.DescriptionAttr()),
        // and the string Socket (SocketHTTP) would be returned for PortType.HTTP.DescriptionAttr()
        // Basically, it makes it so that you can tell the app to use a particular enum value based on
        // GUI-friendly strings.

        private static readonly Dictionary<string, Dictionary<string, string>> enumDescriptionCache = new Dictionary<string, Dictionary<string, string>>();
        private static readonly LockWrapper<ReaderWriterLockSlim> enumDescriptionCacheLock = new LockWrapper<ReaderWriterLockSlim>("TridentConvert_enumDescriptionCacheLock", null);
        private static readonly Dictionary<string, Dictionary<string, string>> enumDescriptionForGuiCache = new Dictionary<string, Dictionary<string, string>>();
        private static readonly LockWrapper<ReaderWriterLockSlim> enumDescriptionForGuiCacheLock = new LockWrapper<ReaderWriterLockSlim>("TridentConvert_enumDescriptionForGuiCacheLock", null);
        
        public static string DescriptionAttr<T>(this T source) {
            return EnumToString(source);
        }

        public static string DescriptionForGuiAttr<T>(this T source) {
            return EnumToString(source, true);
        }

        public static string EnumToString<T>(T enumMember, bool getGuiDescription = false) {
            var str = enumMember.ToString();

            var type = typeof(T);
            var foundInCache = false;

            // first check the cache
            var cache = getGuiDescription ? enumDescriptionForGuiCache : enumDescriptionCache;
            var cacheLock = getGuiDescription ? enumDescriptionForGuiCacheLock : enumDescriptionCacheLock;
            // The cache is keyed by the type's full name and the member's ToString(), and each
            // lock guards only its own dictionary.
            var typename = type.ToString();
            Dictionary<string, string> cacheForThisEnum;
            string foundStr;
            using (new ReadLock(cacheLock)) {
                if (cache.TryGetValue(typename, out cacheForThisEnum))
                    foundInCache = cacheForThisEnum.TryGetValue(str, out foundStr);
                else
                    foundStr = null;
            }
            if (foundInCache)
                return foundStr;

            // otherwise, we don't have it cached, so calculate it
            var info = type.GetField(str);
            // GetField finds nothing for values that are not a single named member, such as
            // combined flags or undefined numbers. Those return ToString() and are never cached.
            if (info == null) 
                return str;
    
            var attributes = (DescriptionAttribute[])info.GetCustomAttributes(
                typeof(DescriptionAttribute), false);

     
            // Each attribute's text overwrites str, so the last one read wins unless the loop
            // breaks early. GUI lookups stop at the first DescriptionForGuiAttribute; plain
            // lookups stop at the first attribute whose type is exactly DescriptionAttribute, so
            // GUI-only texts are skipped. With no attributes the member name is returned.
            foreach (var attrib in attributes) {
                str = attrib.Description;

                if (getGuiDescription) {
                    if (attrib is DescriptionForGuiAttribute)
                        break;
                } else {
                    if (!attrib.GetType().IsSubclassOf(typeof(DescriptionAttribute)))
                        break;
                }
            }

            // Put the answer into the cache for whenever we check again later
            using (new WriteLock(cacheLock)) {
                // Build the dictionary for this enum, if it doesn't exist already
                if (!cache.TryGetValue(typename, out cacheForThisEnum)) {
                    cacheForThisEnum = new Dictionary<string, string>();
                    cache.Add(typename, cacheForThisEnum);
                }
                cacheForThisEnum[enumMember.ToString()] = str;
            }

            return str;
        }
        
        public static List<T> GetEnumMembers<T>() where T : struct {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        //
        // Converter string to enums
        //

        //
        // Extension Methods
        //

        public static T ConvertToEnum<T>(this string source, bool ignoreCase = false) where T : struct {
            return StringToEnum<T>(source);
        }

        public static bool TryConvertToEnum<T>(this string source, out T result, bool ignoreCase = false) where T : struct {
            return TryStringToEnum(source, out result);
        }

        //
        // String parsing goes here
        //

        public static T StringToEnum<T>(string source, bool ignoreCase = false) where T : struct {
            var members = GetEnumMembers<T>();
            // Matching uses the plain description, so a member with a Description can only be
            // found by that text, not by its name.
            var index = members.FindIndex(item => DescriptionAttr(item) == source);
            if (index == -1) {
                throw new ArgumentException("Unable to convert string \"" + source + "\" to enum.");
            }

            return members[index];
        }

        public static bool TryStringToEnum<T>(string source, out T result, bool ignoreCase = false) where T : struct {
            try {
                result = StringToEnum<T>(source);
                return true;
            } catch (ArgumentException) {
                result = default(T);
                return false;
            }
        }
        

        #region Conversions

        // Return a version string-- input is the Version object created by constructing new Version()

        public static string VersionToString(Version version) {
            var major = version.Major;
            var minor = version.Minor;
            var build = version.Build;

            var revision = version.Revision.ToString();
            var suffix = "";
            var releaseState = "";
            string version_status;
            
            // The first revision digit selects the release letter, and the remaining digits give
            // the service pack. For example, revision 305 with version 2.1.4 gives "B2.1.4 SP5",
            // and revision 40 gives "RC2.1.4" because SP0 is dropped.
            switch (revision[0]) {
                case '1':
                    releaseState = "D";
                    break;
                case '2':
                    releaseState = "A";
                    break;

                case '3':
                    releaseState = "B";
                    break;
                case '4':
                    releaseState = "RC";
                    break;
                case '5':
                    releaseState = "R";
                    break;
            }

            // Find the service pack number, if one is included.  It'll be the rest of the numbers in the revision number
            var servicePack = 0;
            if (revision.Length > 1) {
                int.TryParse(revision.Substring(1, revision.Length - 1), out servicePack);
            }
            if (servicePack > 0) {
                suffix = string.Format("SP{0}", servicePack);
            }

            version_status = "{0}{1}.{2}.{3} {4}";

            // Trim removes the trailing space left when there is no service-pack suffix.
            return string.Format(version_status, releaseState, major, minor, build, suffix).Trim();
        }

        #endregion


        #region Hashes

        // Compute the MD5 hash for a string
        public static string GetMD5HashedString(string value) {
            var result = string.Empty;

            // Convert the input string to a byte array and compute the hash.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(value);

            return GetMD5HashedString(data);


        }

        public static string GetMD5HashedString(byte[] data) {
            var result = string.Empty;

            string md5_string;

            // Create each md5 string using the .NET Framework.  This line was copied from the .NET Framework
            // example at http://msdn.microsoft.com/en-us/library/ms180861.aspx and slightly modified.
            md5_string = BitConverter.ToString(MD5.Create().ComputeHash(data)).Replace("-", "");

            return md5_string;
        }

        public static string GetLayer1HashedPassword(string password, string salt) {
            var hashed = string.Empty;

            // Let m = The MD5 hash of the user's salt value.
            string md5_salt_sh = GetMD5HashedString(salt.ToLower()).ToLower();

            // Let n = The MD5 hash of (w + m), where "w" is the user's password and "m" equals the above MD5 hashed salt
            hashed = GetMD5HashedString(password + md5_salt_sh).ToLower();

            return hashed;
        }

        public static string GetLayer2HashedPassword(string layer1PasswordHash, string salt) {
            var hashed = string.Empty;

            // Unlike layer 1, this result is left as uppercase hex.
            hashed = GetMD5HashedString(layer1PasswordHash + salt);
            return hashed;
        }
        #endregion

        /// <summary>
        /// Generics method that converts a string to the specified type using the TypeConverters in the Framework
        /// </summary>
        /// <typeparam name="T">Requires T to be a struct (not nullable)</typeparam>
        /// <param name="s"></param>
        /// <returns></returns>
        public static T? ToNullable<T>(this string s) where T : struct {
            var result = new T?();
            try {
                if (!string.IsNullOrWhiteSpace(s) && s.Trim().Length > 0) {
                    var converter = TypeDescriptor.GetConverter(typeof(T));                    
                    result = (T)converter.ConvertFrom(s);
                }
            } catch { }
            return result;
        }

        public static T To<T>(this string s) where T : struct {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            // Unlike ToNullable, this throws on null or unparsable text.
            return (T)converter.ConvertFrom(s);
        }

        /// <summary>
        /// To convert an enum to an integer type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="s"></param>
        /// <returns></returns>
        public static T To<T, U>(this U s) where T : struct where U : struct, IConvertible {
            // The conversion uses the current culture. Narrowing a value that does not fit the
            // target type throws instead of truncating.
            return (T) s.ToType(typeof(T), System.Globalization.CultureInfo.CurrentCulture);            
        }

        public static bool TryTo<T>(this string s, out T val) where T : struct {
            T? v = s.ToNullable<T>();
            val = v ?? new T();
            // False covers both blank input and text the converter rejects, and val is then
            // default(T).
            return v != null;
        }

        public static int CountAtBeginning(this string s, char c) {
            for (int i = 0; i < s.Length; i++) {
                if (s[i] != c)
                    return i;
            }
            return s.Length;
        }

        public static int CountAtEnd(this string s, char c) {
            for (int i = 0; i < s.Length; i++) {
                if (s[s.Length - i - 1] != c)
                    return i;
            }
            // A string made only of c returns its full length, and an empty string returns 0.
            return s.Length;
        }


        public static string PropertyName<T>(Expression<Func<T>>  selectorExpression) {
            // Only direct member access such as () => obj.Name passes; any other body, including a
            // conversion around the member, throws.
            var body = selectorExpression.Body as MemberExpression;
            if (body == null) {
                throw new ArgumentException("The body must be a member expression");
            }
            return body.Member.Name;
        }


        public static IEnumerable<T> ToIEnumerable<T>(this T item) {
            yield return item;
        }

        public static IEnumerable<T> ToIEnumerable<T>(this IEnumerable<T> collection) {
            return collection;
        }

        public static string Concatenate<T>(this IEnumerable<T> collection, char delimiter = ',') {
            var stringBuilder = new StringBuilder();
            var first = true;
            foreach (var item in collection) {
                if (!first)
                    stringBuilder.Append(delimiter);
                first = false;
                stringBuilder.Append(item);
            }
            return stringBuilder.ToString();
        }

        public static IEnumerable<T> SplitAndParse<T>(this string source, Func<string, T> parse, char delimiter = ',') where T : struct {
            if (string.IsNullOrEmpty(source))
                return new List<T>();

            var tokens = source.Split(delimiter);
            // Select is lazy, so parse errors surface during enumeration, and empty tokens such as
            // those in "1,,2" are passed to parse as they are.
            return tokens.Select(parse);
        }

        public static IEnumerable<T> SplitAndParse<T>(this string source, char delimiter = ',') where T : struct {
            return source.SplitAndParse(val => val.To<T>(), delimiter);
        }

        /// <summary>
        /// This is an iterator, so nothing runs, and no exception is thrown, until the result is
        /// enumerated. For example, "1,5-3" yields 1,3,4,5: reversed ranges are swapped, and at
        /// most maxCount values are produced overall.
        /// </summary>
        public static IEnumerable<T> SplitAndParseWithRanges<T>(this string source, char delimiter = ',', char range = '-', long maxCount = Int32.MaxValue, 
            long minValue = Int64.MinValue, long maxValue = Int64.MaxValue, Func<string, long> parse = null, Func<long, T> cast = null) where T : struct {
            if (string.IsNullOrEmpty(source))
                yield break;

            if (cast == null)
                cast = val => val.To<T, long>();
            if (parse == null)
                parse = val => val.To<long>();
            
            var tokens = source.Split(delimiter);
            long total = 0;
            foreach (var token in tokens) {
                var rangeTokens = token.Split(range);
                // A token holding the range character twice, such as "1-2-3", silently ends the
                // whole sequence. A leading minus is read as the range character too, so "-5" is
                // split as a range.
                if (rangeTokens.Length > 2) {
                    yield break;
                }
                if (rangeTokens.Length == 1) {
                    // Counting before parsing stops the sequence once maxCount values have been
                    // yielded, even if more tokens follow.
                    if (total++ >= maxCount)
                        yield break;
                    var val = parse(token);
                    if (val > maxValue || val < minValue) {
                        throw new ArgumentOutOfRangeException();
                    }
                    yield return cast(val);
                    continue;
                }

                var begin = parse(rangeTokens[0]);
                var end = parse(rangeTokens[1]);
                long min = Math.Min(begin, end);
                long max = Math.Max(begin, end);
                // A range is checked against the bounds as a whole before any of its values is
                // yielded.
                if (min < minValue || max > maxValue) {
                    throw new ArgumentOutOfRangeException();
                }
                for (var i = min; i <= max; i++) {
                    if (total++ >= maxCount) 
                        yield break;
                    yield return cast(i);
                }
            }
        }

        /// <summary>
        /// The timestamp is milliseconds since the Unix epoch in UTC. For example, 1000 gives one
        /// second past midnight of the epoch day.
        /// </summary>
        public static DateTime ConnectPlusTimeStamp(ulong timestamp) 
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return dt.AddMilliseconds(timestamp);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DescriptionForGuiAttribute : DescriptionAttribute {
    
        // Default to no description.
        public DescriptionForGuiAttribute() : base() {
        }

        // pass in a user friendly description 
        public DescriptionForGuiAttribute(string description) : base(description) {
        }
    }
}
