/*
 * Lists build type letters. Each member carries a one-letter Description equal to its own name,
 * plus a longer GUI description.
 */
using System.ComponentModel;

namespace SytaDor.Util
{
    public enum Tvt
    {
        [Description("A")]
        [EnumExtensions.DescriptionForGui("Alpha release")]
        A,           // Alpha
        [Description("B")]
        [EnumExtensions.DescriptionForGui("Beta release")]
        B,           // Beta
        [Description("C")]
        [EnumExtensions.DescriptionForGui("Customer Specific")]
        C,           // partner Branch
        /// <summary>
        /// Attribute order differs between members, which makes no difference to looking the
        /// attributes up.
        /// </summary>
        [EnumExtensions.DescriptionForGui("Development")]
        [Description("D")]
        D,           // developemt 
        [EnumExtensions.DescriptionForGui("Release version")]
        [Description("R")]
        R,           // Release
        [EnumExtensions.DescriptionForGui("Non-release partner test version")]
        [Description("S")]
        S,           // partner Test
        [Description("U")]
        [EnumExtensions.DescriptionForGui("Untested")]
        U,           // untested
        [Description("I")]
        [EnumExtensions.DescriptionForGui("Integrated")]
        I,
    }
}
