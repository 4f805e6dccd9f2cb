/*
 * Starts, stops, pauses and continues a Windows service by name, with each operation returning
 * true or false instead of throwing. When the OS major version is below 6 it drives a
 * ServiceController directly and waits up to 10 seconds for the target status. Otherwise it
 * launches ServiceHelper.exe from the executing assembly's folder with the runas verb and treats
 * exit code 0 as success. The same namespace holds SortAlgorithms: in-place insertion-sort
 * extension overloads for generic and non-generic lists, an in-place reverse, and a comparer
 * wrapper that can flip sort order.
 */
namespace Trident
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.ServiceProcess;

    public class ServiceHelper : IDisposable
    {
        /// <summary>
        /// Set once in the static constructor; it chooses for every instance between the direct
        /// controller path and the elevated helper process.
        /// </summary>
        static bool UacIsAvailable;

        private readonly ServiceController sc;
        private readonly string serviceName;
        private string output = string.Empty;
        private static readonly string path;

        static ServiceHelper()
        {
            // The helper executable is looked up next to this assembly, not in the current working
            // directory.
            path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            var ver = Environment.OSVersion.Version;
            // Major version 6 or above selects the helper-process path.
            UacIsAvailable = ver.Major >= 6;
        }

        public string Output
        {
            get { return output; }
        }

        public ServiceHelper(string name)
        {
            serviceName = name;

            // The controller is created only on the direct path, so on the helper path sc stays
            // null; Dispose checks for that.
            if (!UacIsAvailable)
            {
                sc = new ServiceController(name);
            }
        }

        private bool DoRun(string command)
        {
            var p = new Process();
            // Shell execute is required for the runas verb, and it does not allow redirecting
            // output, so output redirection stays off.
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.RedirectStandardOutput = false;
            p.StartInfo.Verb = "runas";
            p.StartInfo.FileName = path + "\\ServiceHelper.exe";

            // Double quotes are stripped from the name so it stays one quoted argument. For
            // example, stop with name My"Svc gives: stop "MySvc" /nopause. A null name becomes "".
            p.StartInfo.Arguments = string.Format("{0} \"{1}\" /nopause", command, (serviceName ?? string.Empty).Replace("\"", string.Empty));
            p.EnableRaisingEvents = true;

            try
            {
                p.Start();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return false;
            }
            // If the helper is still running after 30 seconds, false is returned because the process
            // has not exited.
            if (!p.WaitForExit(30000))
            {
                return false;
            }

            // The helper's exit code is the only success signal; any non-zero code is a failure.
            return p.ExitCode == 0;
        }

        public bool Start()
        {
            if (!UacIsAvailable)
            {
                try
                {
                    // A missing service, a wrong current state or a 10-second timeout in
                    // WaitForStatus all throw, and each is reported as false.
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            return DoRun("start");
        }

        public bool Stop()
        {
            if (!UacIsAvailable)
            {
                try
                {
                    // Same pattern as Start, waiting for Stopped.
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            return DoRun("stop");
        }

        public bool Pause()
        {
            if (!UacIsAvailable)
            {
                try
                {
                    // Same pattern, waiting for Paused; services that cannot pause throw here and
                    // return false.
                    sc.Pause();
                    sc.WaitForStatus(ServiceControllerStatus.Paused, TimeSpan.FromSeconds(10));
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            return DoRun("pause");
        }

        public bool Continue()
        {
            if (!UacIsAvailable)
            {
                try
                {
                    // Continue waits for Running again, like Start.
                    sc.Continue();
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            return DoRun("continue");
        }

        public void Dispose()
        {
            if (sc != null)
            {
                sc.Dispose();
            }
        }
    }

    /// <summary>
    /// Insertion sorts here are stable: an element is shifted only when it compares strictly
    /// greater than the key, so equal items keep their order.
    /// </summary>
    public static class SortAlgorithms
    {
        // This can be used if .NET 3.5 or higher is available
        public static void InsertionSort<T>(this IList<T> list)
            where T : IComparable
        {
            if (list == null)
                throw new ArgumentNullException("list");

            int count = list.Count;
            // Each pass takes list[j] as key, shifts larger elements right and drops the key into
            // the gap. For [3,1,2]: j=1 gives [1,3,2], and j=2 gives [1,2,3].
            for (int j = 1; j < count; j++)
            {
                T key = list[j];

                int i = j - 1;
                for (; i >= 0 && list[i].CompareTo(key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<T>(this IList<T> list, System.Comparison<T> comparison)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (comparison == null)
                throw new ArgumentNullException("comparison");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];

                int i = j - 1;
                for (; i >= 0 && comparison(list[i], key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<T>(this IList<T> list, IComparer<T> comparison)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (comparison == null)
                throw new ArgumentNullException("comparison");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];

                int i = j - 1;
                for (; i >= 0 && comparison.Compare(list[i], key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        /// <summary>
        /// Non-generic counterpart for IList; the comparer receives the boxed elements as they are.
        /// </summary>
        public static void InsertionSort(this IList list, IComparer comparison)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (comparison == null)
                throw new ArgumentNullException("comparison");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                object key = list[j];

                int i = j - 1;
                for (; i >= 0 && comparison.Compare(list[i], key) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<T>(this IList<T> list, params Func<T, object>[] fields)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];

                int i = j - 1;
                // Compares field by field with Comparer.Default, and the first non-zero difference
                // decides. FirstOrDefault yields 0 when every field ties or no fields are given,
                // so no shift happens and that call leaves the list unchanged.
                while (i >= 0 && fields.Select(@field => Comparer.Default.Compare(@field(list[i]), @field(key))).FirstOrDefault(diff => diff != 0) > 0)
                {
                    list[i + 1] = list[i];
                    i--;
                }
                list[i + 1] = key;
            }
        }

        /// <summary>
        /// Wraps a comparer and negates its result when ascending is false, giving descending
        /// order.
        /// </summary>
        public class InvertableComparator<T> : IComparer<T>, IComparer
        {
            private readonly bool ascending;
            private readonly IComparer<T> comparer;

            public InvertableComparator(bool ascending, IComparer<T> comparer)
            {
                this.ascending = ascending;
                this.comparer = comparer;
            }

            public int Compare(T x, T y)
            {
                return comparer.Compare(x, y) * (ascending ? 1 : -1);
            }

            public int Compare(object x, object y)
            {
                // The non-generic overload casts both arguments to T, so arguments of another type
                // throw InvalidCastException.
                return Compare((T)x, (T)y);
            }
        }

        // This is just taken from Sample Insertion sorts. It needs generic type T to be constrainted to an  interface that at least defines CompareTo method
        public static void InsertionSort<T_ELEMENT, T_FIELD>(this IList<T_ELEMENT> list, System.Func<T_ELEMENT, T_FIELD> field)
            where T_FIELD : IComparable<T_FIELD>
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (field == null)
                throw new ArgumentNullException("field");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T_ELEMENT key = list[j];
                // The key's field is computed once per pass, but the field of each element it
                // passes is computed again at each comparison.
                T_FIELD fKey = field(key);
                int i = j - 1;
                for (; i >= 0 && field(list[i]).CompareTo(fKey) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<T, U>(this IList<T> list, System.Func<T, U> field, IComparer<U> comparison)
            where U : IComparable<U>
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (field == null)
                throw new ArgumentNullException("field");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                T key = list[j];
                U fKey = field(key);
                int i = j - 1;
                // Compares the projected fields with the supplied comparer instead of their own
                // CompareTo.
                for (; i >= 0 && comparison.Compare(field(list[i]), fKey) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<U>(this IList list, System.Func<object, U> field)
            where U : IComparable<U>
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (field == null)
                throw new ArgumentNullException("field");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                object key = list[j];
                U fKey = field(key);
                int i = j - 1;
                // Same projection sort for a non-generic IList; the field delegate receives
                // elements as object.
                for (; i >= 0 && field(list[i]).CompareTo(fKey) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        public static void InsertionSort<U>(this IList list, IComparer comparison, System.Func<object, U> field)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            if (field == null)
                throw new ArgumentNullException("field");

            int count = list.Count;
            for (int j = 1; j < count; j++)
            {
                object key = list[j];
                U fKey = field(key);
                int i = j - 1;
                // Non-generic comparer applied to the projected field values.
                for (; i >= 0 && comparison.Compare(field(list[i]), fKey) > 0; i--)
                {
                    list[i + 1] = list[i];
                }
                list[i + 1] = key;
            }
        }

        /// <summary>
        /// Reverses the list in place by moving the last element forward. Used to avoid having to
        /// allocate another list.
        /// Read https://stackoverflow.com/questions/16522011/generic-in-place-reverse
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static void ReverseInPlace<T>(this IList<T> list)
        {
            // Count stays fixed because each step removes one item and inserts one. For [a,b,c]:
            // i=0 gives [c,a,b], i=1 gives [c,b,a], and i=2 leaves it unchanged.
            for (var i = 0; i < list.Count; i++)
            {
                var tmp = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                list.Insert(i, tmp);
            }
        }

        public static InvertableComparator<T> ToInvertable<T>(this IComparer<T> comparer, bool ascending)
        {
            // Passing false yields a comparer that sorts in reverse of the given one.
            return new InvertableComparator<T>(ascending, comparer);
        }
    }
}
