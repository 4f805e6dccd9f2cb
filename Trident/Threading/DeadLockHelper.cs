/*
 * Tracks the order in which each thread takes registered locks, and throws
 * RiskingDeadlockException when a thread takes two locks in the reverse of an order seen before.
 * The hook methods (Enter/Exit, EnterRead/ExitRead, EnterUpgradeable, EnterWrite, Wait/Signal)
 * forward to DoEnter and DoExit. These keep a per-thread stack of held locks, grow a shared tree
 * of acquisition paths, and learn for each lock name which names have been taken after it.
 * RegisterLock gives a numeric id a description, suffixed with the id, plus optional names it
 * supersedes; ToGraph renders the tree as Graphviz DOT text. The hooks carry the Conditional
 * attribute, so calls to them compile only where USE_DEADLOCK_HELPER is defined, and each thread's
 * exits must come in reverse order of its entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace Trident.Threading
{
    /// <summary>
    /// Represents a locking order conflict - if caught, your code risks deadlocking.
    ///  (Where something that means you could deadlock happened, accidentally.)
    /// </summary>
    public class RiskingDeadlockException : Exception
    {
        public RiskingDeadlockException( string message )
            : base( message )
        {
        }
    }

    /// <summary>
    /// If "USE_DEADLOCK_HELPER" is defined as a compile variable, then this class is used to
    /// track synchronization, ensure that the locks are entered in a consistent order, and generate
    /// a lock graph to aid in visualizing the system.
    /// </summary>
    public static class DeadLockHelper
    {
        /// <summary>
        /// Escalation will bring up a window saying that "while trying to acquire lock X while
        /// ALREADY IN LOCK Y, system deadlock may occur."  If you don't want the dialog box to come
        /// up (if you already know how dangerous it can be), set this to TRUE.
        /// </summary>
        public static bool DoNotShowDialogOnRiskyAction { get; set; }

        /// <summary>
        /// Tracks the locks held by this thread.
        /// </summary>
        [ThreadStatic]
        private static LinkedList<ThreadNode> locks;

        /// <summary>
        /// One entry of a thread's held-lock stack: the id passed to the hook, the lock kind, and
        /// the tree node reached by that acquisition, which becomes the parent for the next lock
        /// this thread takes.
        /// </summary>
        private class ThreadNode
        {
            public readonly ulong lockId;
            public readonly LockType type;
            public readonly TreeNode treeNode;

            public ThreadNode( TreeNode node, ulong id )
            {
                lockId = id;
                type = node.Type;
                treeNode = node;
            }

            public override string ToString()
            {
                return string.Format("[{0}] ({1}): {2}", lockId, type, treeNode);
            }
        }

        /// <summary>
        /// Values are ordered by strength and compared numerically in DoEnter and DoGraph. A lock
        /// already held under a lower value than the new request (for example Read 0, then Write 2
        /// on the same name) is treated as a step up rather than a repeat.
        /// </summary>
        private enum LockType : byte
        {
            Countdown = 4,
            Mutex = 3,
            Write = 2,
            Upgradeable = 1,
            Read = 0
        }

        /// <summary>
        /// The master map of known hashes to names (since object hashcodes are not unique).
        /// Access goes through the Read/Write locks below.
        /// </summary>
        private static readonly Dictionary<ulong, string> lockNames;
        /// <summary>
        /// Read/write lock on the lockNames list.
        /// </summary>
        private static readonly ReaderWriterLockSlim lockNamesLock;

        /// <summary>
        /// Per-name record, keyed in lockInfo by the full lock name. It holds the names this lock
        /// supersedes, meaning names learned or declared to be taken while it is held, plus
        /// calling-function labels for the graph; contentLock guards both sets.
        /// </summary>
        private class LockInfo
        {
            private readonly string name;
            private string lockGroup;
            public readonly HashSet<string> supercedes;
            /// <summary>
            /// Computed once and cached: the name with a trailing underscore-and-digits suffix
            /// removed, e.g. "Cache_42" gives "Cache". An unregistered name such as "_42_" does not
            /// match, so it is kept whole.
            /// </summary>
            public string LockGroup
            {
                get
                {
                    if (lockGroup == null)
                    {
                        Match m = nameFilter.Match(name);
                        lockGroup = m.Success ? name.Substring(0, m.Index) : name;
                    }
                    return lockGroup;
                }
            }
            public readonly HashSet<string> callingFunctions = new HashSet<string>();
            public readonly ReaderWriterLockSlim contentLock = new ReaderWriterLockSlim();

            /// <summary>
            /// The given names are copied into a new set, so later UnionWith calls never alter the
            /// caller's collection.
            /// </summary>
            public LockInfo( string n, IEnumerable<string> supercedesSet = null )
            {
                name = n;
                supercedes = supercedesSet == null ? new HashSet<string>() : new HashSet<string>(supercedesSet);
            }

            public void AddCallingFunction( string func )
            {
                // Escapes &, < and > as HTML entities and turns backticks into underscores so the
                // text can sit inside a Graphviz record label; the escaped form is what gets
                // stored and compared.
                string func2 = func.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("`", "_");
                contentLock.EnterReadLock();
                bool contains = false;
                try
                {
                    contains = callingFunctions.Contains(func2);
                }
                finally
                {
                    contentLock.ExitReadLock();
                }

                // The read-locked check and the write-locked add are separate steps, so two
                // threads may both find the entry missing; HashSet.Add simply ignores the second
                // copy.
                if (!contains)
                {
                    contentLock.EnterWriteLock();
                    try
                    {
                        callingFunctions.Add(func2);
                    }
                    finally
                    {
                        contentLock.ExitWriteLock();
                    }
                }
            }
        }

        /// <summary>
        /// A list of used know locks and their names.
        /// Access goes through the Read/Write locks below.
        /// </summary>
        private static readonly Dictionary<string, LockInfo> lockInfo;
        /// <summary>
        /// Read/write lock on the lockInfo list.
        /// </summary>
        private static readonly ReaderWriterLockSlim lockInfoLock;

        /// <summary>
        /// Node of a shared tree of acquisition paths. Each child is a lock taken while its parent
        /// was the innermost held lock, keyed by name plus kind, so one lock reached along
        /// different paths appears as separate nodes. Each node guards its own children with
        /// myLock.
        /// </summary>
        private class TreeNode
        {
            private TreeNode parent;
            public string Name { get; private set; }
            public LockType Type { get; private set; }

            private readonly ReaderWriterLockSlim myLock = new ReaderWriterLockSlim();
            private readonly Dictionary<string, TreeNode> subLocks = new Dictionary<string, TreeNode>();

            public TreeNode( string name, LockType theType )
            {
                Name = name;
                Type = theType;
            }

            /// <summary>
            /// Key for subLocks, e.g. "Cache_42:Write", so the same lock taken as Read and as Write
            /// gives two distinct children.
            /// </summary>
            private string GetId()
            {
                return Name + ":" + Type;
            }

            /// <summary>
            /// Adds the given node as a child of this one if it isn't already known, and returns the
            /// child that is kept: the known one, or else the given node.
            /// </summary>
            public TreeNode AddIfNeeded( TreeNode node )
            {
                // Only one thread at a time can hold the upgradeable mode, so the lookup and the
                // insert below cannot interleave with another AddIfNeeded on this node, while
                // plain readers in DoGraph can still enter.
                myLock.EnterUpgradeableReadLock();
                try
                {
                    TreeNode tn;
                    if (!subLocks.TryGetValue(node.GetId(), out tn))
                    {
                        // Not found!  Expand the set.
                        myLock.EnterWriteLock();
                        try
                        {
                            subLocks.Add(node.GetId(), node);
                            node.parent = this;
                        }
                        finally
                        {
                            myLock.ExitWriteLock();
                        }
                    }
                    // When the child was missing, tn stays null and the caller's node becomes the
                    // stored child; otherwise the caller's new node is dropped in favour of the
                    // existing one.
                    return tn ?? node;
                }
                finally
                {
                    myLock.ExitUpgradeableReadLock();
                }
            }

            /// <summary>
            /// Display name used in graph text, with the id suffix removed in the same way as
            /// LockGroup.
            /// </summary>
            public override string ToString()
            {
                Match m = nameFilter.Match(Name);
                if (!m.Success)
                    return Name;
                return Name.Substring(0, m.Index);
            }

            /// <summary>
            /// Collects unique edge lines from the whole subtree first. It then emits one
            /// record-shaped node per LockInfo whose group appears in the edge text, and finally
            /// appends the edges, which already carry the closing brace.
            /// </summary>
            public string ToGraph()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("digraph name {\r\ncompound = true;\r\n\r\n");

                string edges = string.Empty;
                // Add the edges (connections between objects).
                List<string> graphText = DoGraph();
                foreach (string line in graphText)
                {
                    // Only lines containing "->" are kept. A line is skipped when the accumulated
                    // text already holds it after a line break, which drops repeats of one
                    // parent-to-child pair found along different paths.
                    if (line.Contains("->") && !edges.Contains("\r\n" + line))
                    {
                        edges += line;
                    }
                }
                edges += "\r\n}\r\n";

                lockInfoLock.EnterReadLock();
                try
                {
                    // Fill up the data.
                    foreach (LockInfo li in lockInfo.Values)
                    {
                        StringBuilder tmpSb = new StringBuilder();
                        string g = li.LockGroup;
                        // This is a plain substring test, so a group whose name is contained in
                        // another group's name also passes.
                        if (edges.Contains(g))
                        {
                            tmpSb.Append(g);
                            tmpSb.Append(" [shape=record,label=\"<head>");
                            tmpSb.Append(g);
                            tmpSb.Append("|{");
                            li.contentLock.EnterReadLock();
                            try
                            {
                                // Joins the calling functions with "|" so each becomes one field
                                // of the record label; imax counts the entries so no separator
                                // follows the last one.
                                int imax = 0;
                                foreach (string func in li.callingFunctions)
                                {
                                    imax++;
                                    tmpSb.Append(func);
                                    if (imax < li.callingFunctions.Count)
                                        tmpSb.Append("|");
                                }
                            }
                            finally
                            {
                                li.contentLock.ExitReadLock();
                            }
                            tmpSb.Append("}\"];\r\n");
                        }

                        string tmpString = tmpSb.ToString();
                        // Several LockInfo entries can share a group (e.g. "Cache_1" and "Cache_2"
                        // both give "Cache"), so record text identical to one already written is
                        // not appended again.
                        if (!sb.ToString().Contains(tmpString))
                            sb.Append(tmpString);
                    }

                }
                finally
                {
                    lockInfoLock.ExitReadLock();
                }

                sb.Append("\r\n\r\n");
                sb.Append(edges);
                return sb.ToString();
            }


            /// <summary>
            /// Gets a set of lines representing the graph of the lock tree (form 1 parent to child).
            /// </summary>
            private List<string> DoGraph( string parentName = null )
            {
                // This node's read lock is held for the whole visit, so no children can be added
                // here while its lines are collected; each child takes its own read lock in turn.
                myLock.EnterReadLock();
                try
                {
                    List<string> graph = new List<string>();

                    string myName = ToString();

                    bool valid = true;
                    // Walks up the ancestors. When the same lock name appears above this node with
                    // a kind at least as strong, no incoming edge is drawn, though children are
                    // still visited. For example, "Cache_42:Read" under "Cache_42:Write" gets no
                    // edge, because Write 2 >= Read 0.
                    for (TreeNode tn = parent; tn != null; tn = tn.parent)
                    {
                        if (tn.Name == this.Name && (byte) tn.Type >= (byte) this.Type)
                        {
                            valid = false;
                            break;
                        }
                    }

                    foreach (KeyValuePair<string, TreeNode> kvp in subLocks)
                    {
                        List<string> lines = kvp.Value.DoGraph(myName);
                        graph.AddRange(lines);
                    }

                    // The root's name is empty, so its children receive an empty parentName and no
                    // edge from the root is drawn; edges join the records' head ports.
                    if (valid && !string.IsNullOrWhiteSpace( parentName ) && !string.IsNullOrWhiteSpace( myName ))
                    {
                        graph.Add( string.Format( "{0}:head" + " -> {1}:head\r\n", parentName, myName ) );
                    }
                    
                    // Sorting is redone at every level after merging child lines, so longer lines
                    // lead the final list.
                    graph.Sort(CompareStringsByLength);

                    return graph;
                }
                finally
                {
                    myLock.ExitReadLock();
                }
            }

            /// <summary>
            /// Sorts by greatest length, then code name (so we tend to end up w/higher-level items first)
            /// </summary>
            private static int CompareStringsByLength( string x, string y )
            {
                // Nulls sort first. Otherwise longer strings come first, and equal lengths fall
                // back to string.CompareTo. For example, "ab" against "abc" gives lenCompare -1
                // and returns 1, so "abc" comes first.
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    return -1;
                }
                if (y == null)
                    return 1;

                // Try to sort by length first.
                int lenCompare = x.Length.CompareTo(y.Length);

                // If they're the same length, sort by the text itself....
                // This is messy, since if we just simplify file names, then
                // a file called TridentMiner could be alpha-higher.
                if (lenCompare != 0)
                    return -lenCompare;
                return x.CompareTo(y);
            }

        }

        /// <summary>
        /// The root node in our database.
        /// </summary>
        private static readonly TreeNode tree;

        /// <summary>
        /// Matches the "_&lt;digits&gt;" suffix that RegisterLock appends; it recovers a lock's
        /// base description for grouping, display and supersedes lookups.
        /// </summary>
        private static readonly Regex nameFilter;

        /// <summary>
        /// Creates the shared maps before any hook can run. The root tree node has an empty name
        /// and becomes the parent of every thread's outermost lock.
        /// </summary>
        static DeadLockHelper()
        {
            lockNames = new Dictionary<ulong, string>();
            lockNamesLock = new ReaderWriterLockSlim();

            lockInfo = new Dictionary<string, LockInfo>();
            lockInfoLock = new ReaderWriterLockSlim();

            tree = new TreeNode(string.Empty, LockType.Mutex);

            nameFilter = new Regex("_[0-9]+$", RegexOptions.Compiled);

            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
        }

        /// <summary>
        /// Accumulated by DoEnter: the number of calls, and the sum of the millisecond component of
        /// each call's elapsed time.
        /// </summary>
        static double totalTime = 0;
        static double totalCount = 0;

        static void CurrentDomain_ProcessExit( object sender, EventArgs e )
        {
        }

        /// <summary>
        /// Resolves the lock's name, makes sure a LockInfo exists for it, and adds this step to the
        /// tree. It then walks the thread's held locks from innermost outward. Each held name not
        /// yet known to precede the new name learns that it does; if the new name already
        /// supersedes a held one, the order is reversed and the exception is thrown. The lock is
        /// pushed onto the thread's stack only after a passing check.
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        private static void DoEnter( LockType type, ulong theId )
        {
            DateTime dt = DateTime.Now;
            // A [ThreadStatic] field's initializer would run only once, so each thread creates its
            // own stack on first use.
            if (locks == null)
                locks = new LinkedList<ThreadNode>();

            lockNamesLock.EnterReadLock();
            string name;
            lockNames.TryGetValue(theId, out name);
            lockNamesLock.ExitReadLock();
            // An unregistered id gets the name "_<id>_", e.g. 42 gives "_42_". Its trailing
            // underscore keeps nameFilter from matching, so such a name is never shortened.
            if (name == null)
                name = "_" + theId + "_";

            lockInfoLock.EnterReadLock();
            LockInfo li;
            lockInfo.TryGetValue(name, out li);
            lockInfoLock.ExitReadLock();
            // Double-checked: the lookup is repeated under the write lock because another thread
            // may have added the entry after the read lock was released.
            if (li == null)
            {
                lockInfoLock.EnterWriteLock();
                lockInfo.TryGetValue(name, out li);
                if (li == null)
                {
                    li = new LockInfo(name);
                    lockInfo[name] = li;
                }
                lockInfoLock.ExitWriteLock();
            }



            // Find the parent node.
            TreeNode parent = null;
            // With nothing held, the lock hangs off the root; otherwise it becomes a child of the
            // innermost held lock's node.
            if (locks.Count == 0)
            {
                parent = tree;
            }
            else
            {
                parent = locks.Last.Value.treeNode;
            }

            // Add this to the parent.
            TreeNode node = new TreeNode(name, type);
            node = parent.AddIfNeeded(node);

            // Notify helper objects that we're in a new context.
            if (type == LockType.Countdown)
                locks.AddLast(new ThreadNode(node, theId));

            // li.supercedes is read throughout the walk, so its read lock stays held until the
            // check ends; learned names are written into other names' entries, never this one.
            li.contentLock.EnterReadLock();
            try
            {
                // For Countdown the entry was pushed just above, so the walk starts at that same
                // entry. Its name matches and its kind is not lower, so the loop clears everything
                // and stops at once. A wait is therefore stacked without any ordering check or
                // learning.
                LinkedListNode<ThreadNode> myList = locks.Last;
                string exceptionMessage = string.Empty;
                bool valid = false;
                Dictionary<string, HashSet<string>> proposedSupercedes = new Dictionary<string,HashSet<string>>();
                lockNamesLock.EnterReadLock();
                try
                {
                while (myList != null)
                {
                    ThreadNode tn = myList.Value;

                    string otherName;
                    lockNames.TryGetValue(tn.lockId, out otherName);
                    if (otherName == null)
                        otherName = tn.treeNode.Name;
                    // The held lock has the same name as the new one. A weaker held kind (e.g.
                    // Read held, Write requested) lets the walk go on to outer locks. An equal or
                    // stronger held kind ends the walk and discards any conflict found so far and
                    // all proposed entries.
                    if (name == otherName)
                    {
                        if (tn.type < type)
                        {
                            // Okay...
                        }
                        else
                        {
                            valid = false;
                            proposedSupercedes.Clear();
                            break;
                        }
                    }
                    else if (li.supercedes.Contains(otherName) || li.supercedes.Contains(nameFilter.Replace(otherName, string.Empty)))
                    {
                        // The new lock is already recorded as taken after this held one, so taking
                        // it now reverses that order. The held name without its id suffix also
                        // counts, which lets supersedes lists from RegisterLock name whole groups.
                        // As the walk continues, exceptionMessage ends up with the outermost such
                        // name.
                        valid = true;
                        exceptionMessage = otherName;
                    }
                    else
                    {
                        // Otherwise the held lock learns that the new name comes after it. For
                        // example, acquiring "B_2" while holding "A_1" adds "B_2" to A_1's set, so
                        // a later acquisition of "A_1" while holding "B_2" is reported.
                        HashSet<string> hs;
                        if (!proposedSupercedes.TryGetValue(otherName, out hs))
                        {
                            hs = new HashSet<string>();
                            proposedSupercedes[otherName] = hs;
                        }
                        hs.Add(name);
                    }
                    myList = myList.Previous;

                }
                }
                finally
                {
                    lockNamesLock.ExitReadLock();
                }

                // Proposals are applied even when a conflict is about to be thrown. Each held
                // name's LockInfo is looked up under the shared read lock and updated under its
                // own write lock.
                foreach (KeyValuePair<string, HashSet<string>> kvp in proposedSupercedes)
                {
                    lockInfoLock.EnterReadLock();
                    LockInfo li2;
                    try
                    {
                        lockInfo.TryGetValue(kvp.Key, out li2);
                    }
                    finally
                    {
                        lockInfoLock.ExitReadLock();
                    }

                    li2.contentLock.EnterWriteLock();
                    try
                    {
                        li2.supercedes.UnionWith(kvp.Value);
                    }
                    finally
                    {
                        li2.contentLock.ExitWriteLock();
                    }
                }

                // valid true means a reversed order was found. The exception is thrown and caught
                // here, which gives it a stack trace. It then goes to ErrorLog.ReportError unless
                // DoNotShowDialogOnRiskyAction is set, and is rethrown to the hook's caller, so
                // the lock is not pushed below.
                if (valid)
                {
                    string str = string.Format("Risking deadlock by acquiring {0} before {1}.", exceptionMessage, name);
                    try
                    {
                        throw new Trident.Threading.RiskingDeadlockException(str);
                    }
                    catch (Exception ex)
                    {
                        if (!DoNotShowDialogOnRiskyAction)
                            ErrorLog.ReportError(ex);
                        throw;
                    }
                }
            }
            finally
            {
                li.contentLock.ExitReadLock();
            }
            // Non-Countdown kinds are pushed only here, after the check passed, so the walk above
            // never meets the lock being entered.
            if (type != LockType.Countdown)
                locks.AddLast(new ThreadNode(node, theId));


            totalCount += 1.0;
            totalTime += (DateTime.Now - dt).Milliseconds;
        }

        /// <summary>
        /// Pops the innermost entry without checking its kind or id. Exits must therefore mirror
        /// the thread's entries in reverse order, and they require an earlier DoEnter on the same
        /// thread, which creates the stack.
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        private static void DoExit( LockType type, ulong theId )
        {
            locks.RemoveLast();
        }

        /// <summary>
        /// Renders the whole acquisition tree from the root; when no locks have been tracked, the
        /// output has no edges.
        /// </summary>
        public static string ToGraph()
        {
            return tree.ToGraph();
        }

        /// <summary>
        /// Removes only the id-to-name mapping. LockInfo entries and tree nodes for that name
        /// remain, and later uses of the id fall back to "_&lt;id&gt;_".
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        public static void DeregisterLock( ulong theId )
        {
            lockNamesLock.EnterWriteLock();
            try
            {
                lockNames.Remove(theId);
            }
            finally
            {
                lockNamesLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Names id theId as description plus "_" + theId, e.g. "Cache" with id 42 becomes
        /// "Cache_42". Registering the same id again with the same description is accepted; a
        /// different one throws. Given supercedes are merged into that name's LockInfo, so
        /// acquiring this lock while any listed name, full or without its suffix, is held raises
        /// RiskingDeadlockException.
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        public static void RegisterLock( ulong theId, string description, IEnumerable<string> supercedes = null )
        {
            lockNamesLock.EnterWriteLock();
            description += "_" + theId;
            try
            {
                string test;
                if (lockNames.TryGetValue(theId, out test))
                {
                    if (test != description)
                    {
                        string exceptionMsg = string.Format("A different description already exists for this hash value.  Old:  {0}  New:  {1}", test, description);
                        throw new Exception(exceptionMsg);
                    }
                }
                else
                {
                    lockNames[theId] = description;
                }
            }
            finally
            {
                lockNamesLock.ExitWriteLock();
            }

            if (supercedes != null)
            {
                LockInfo li;
                lockInfoLock.EnterWriteLock();
                try
                {
                    // Keyed by the suffixed name, which is the same key DoEnter looks up for this
                    // id.
                    if (!lockInfo.TryGetValue(description, out li))
                    {
                        li = new LockInfo(description);
                        lockInfo[description] = li;
                    }
                }
                finally
                {
                    lockInfoLock.ExitWriteLock();
                }

                li.contentLock.EnterWriteLock();
                try
                {
                    li.supercedes.UnionWith(supercedes);
                }
                finally
                {
                    li.contentLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Each hook forwards to DoEnter or DoExit with the kind matching its lock operation; the
        /// lock object itself is not used.
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void Enter( object theLock, ulong theId )
        {
            DoEnter(LockType.Mutex, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void Exit( object theLock, ulong theId )
        {
            DoExit(LockType.Mutex, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void EnterRead( object theLock, ulong theId )
        {
            DoEnter(LockType.Read, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void ExitRead( object theLock, ulong theId )
        {
            DoExit(LockType.Read, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void EnterUpgradeable( object theLock, ulong theId )
        {
            DoEnter(LockType.Upgradeable, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void ExitUpgradeable( object theLock, ulong theId )
        {
            DoExit(LockType.Upgradeable, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void EnterWrite( object theLock, ulong theId )
        {
            DoEnter(LockType.Write, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void ExitWrite( object theLock, ulong theId )
        {
            DoExit(LockType.Write, theId);
        }

        /// <summary>
        /// Waits are tracked as Countdown, which DoEnter stacks without an ordering check; Signal
        /// pops whatever entry is innermost.
        /// </summary>
        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void Wait( ulong theId )
        {
            DoEnter(LockType.Countdown, theId);
        }

        [Conditional("USE_DEADLOCK_HELPER")]
        internal static void Signal( ulong theId)
        {
            DoExit(LockType.Countdown, theId);
        }

    }
}
