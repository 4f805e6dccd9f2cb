/*
 * Each type's only behavior is its AttributeUsage line, which fixes where the compiler accepts it.
 * None of them sets AllowMultiple, so each can appear at most once on a given element, and
 * Inherited is true throughout, by default or explicitly. Several come in pairs with opposite
 * names and the same or similar targets, and nothing here stops both attributes of a pair from
 * being applied to the same element.
 */
namespace Trident.Resources.SmartAssembly.Attributes
{
    using System;

    /// <summary>
    /// Marker attributes with no members or logic; they carry information only through where they
    /// are applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotCaptureVariablesAttribute : Attribute
    {
    }
}

namespace Trident.Resources.SmartAssembly.Attributes
{
    using System;

    /// <summary>
    /// The attribute itself is marked not to be renamed or removed, since its presence is read by
    /// name.
    /// </summary>
    [DoNotObfuscate, DoNotPrune, AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field, Inherited = true)]
    public sealed class DoNotCaptureAttribute : Attribute
    {
    }

    /// <summary>
    /// Assembly and Module are among the targets, so this can also be applied file-wide with an
    /// assembly: or module: attribute target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public sealed class DoNotObfuscateAttribute : Attribute
    {
    }

    /// <summary>
    /// Restricted to type declarations, unlike the member-level attribute above, so it cannot be
    /// placed on methods or fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// This has the widest target list here, and it is the only one that reaches properties, events
    /// and parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class DoNotPruneAttribute : Attribute
    {
    }

    /// <summary>
    /// Accepts only classes, structs, enums and interfaces, the same target set as the type-level
    /// attribute at 388.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotPruneTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Only classes are valid targets, so applying it to a struct is a compile error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotSealTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Valid only on methods; constructors are not included in the targets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReportExceptionAttribute : Attribute
    {
    }

    /// <summary>
    /// Unlike every other attribute here, this class is not sealed, so it can be subclassed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public class ReportUsageAttribute : Attribute
    {
        /// <summary>
        /// Both constructors ignore their arguments; the feature name is kept only in the attribute
        /// metadata.
        /// </summary>
        public ReportUsageAttribute()
        {
        }

        public ReportUsageAttribute(string featureName)
        {
        }
    }

    /// <summary>
    /// Has the same four targets as the attribute that follows, which is its opposite-named pair.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }

    /// <summary>
    /// Properties, events and constructors are not valid targets, although fields and interfaces
    /// are.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    public sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// The new name is not stored in any field; it exists only as the constructor argument in
        /// metadata.
        /// </summary>
        public ObfuscateToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// Valid only on type declarations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        /// <summary>
        /// Because no property exposes the argument, it can be read back only from the raw custom
        /// attribute data, not from an instance of the attribute.
        /// </summary>
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// This attribute also accepts Assembly and Module, which its opposite-named pair at 464 does
    /// not, so only this one can be applied assembly-wide.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotEncodeStringsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class EncodeStringsAttribute : Attribute
    {
    }

    /// <summary>
    /// Accepts the assembly, module, type, constructor and method levels.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
    }

    /// <summary>
    /// Applies to type declarations, including delegates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public sealed class StayPublicAttribute : Attribute
    {
    }

    /// <summary>
    /// Valid on methods only; the next attribute is the class-level counterpart.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DoNotMoveAttribute : Attribute
    {
    }

    /// <summary>
    /// Valid only on classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotMoveMethodsAttribute : Attribute
    {
    }
}
