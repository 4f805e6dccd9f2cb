namespace SytaDor.Features
{
    using System;
    using System.Text;

    /// <summary>
    /// NnmFeature object used to hold a value for given firmware feature.
    /// 
    /// When wanting to update a firmware feature is should be 
    /// done by calling the proper Derived class and setting its 
    /// Value property with a string representation of the new value.
    /// 
    /// </summary>
    public abstract class NtiFeature
    {
        /// <summary>
        /// Same separator that GetFeaturesFromNtiPropStr splits on when reading.
        /// </summary>
        public const char KVP_SEPARATOR_CHAR = '=';

        public abstract NtiFeatureKey Key { get; }

        public string NtiKeyName { get { return Key.NtiKeyName(); } }
        public string FlexKeyFeatureName { get { return Key.FlexFeatureKeyName();  } }
        public string Value { get; set; }

        public virtual string NtiEncodeVal { get { return Value; } }

        /// <summary>
        /// A UI friendly version of a features description.
        /// </summary>
        public string DisplayName { get { return Key.DisplayDescription(); } }

        /// <summary>
        /// UI freindly version of the value for a display element in
        /// String and reporting formats. For Bool and Int values it will
        /// be their string representation.
        /// </summary>
        public virtual string DisplayVal { get { return this.Value; } }

        /// <summary>
        /// Indicates if this is a legacy activated feature
        /// </summary>
        public bool IsLegacyActivated { get; set; }

        /// <summary>
        /// Uses the Key and Value properties and formats
        /// into raw string format with correct value encodings.
        /// 
        /// Used for writting to the Featues Properties file
        /// </summary>
        public string ToKvp()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.NtiKeyName);
            sb.Append(NtiFeature.KVP_SEPARATOR_CHAR);
            sb.Append(this.NtiEncodeVal);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Base for features whose value is stored as plain text.
    /// </summary>
    public abstract class NtiFeatureStringVal : NtiFeature
    {

    }
}
