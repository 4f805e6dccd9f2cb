/*
 * Stores an on/off feature in Value as "True" or "False" and also exposes it as a quantity of 1 or
 * 0. This lets boolean features pass through the same quantity code as counted ones.
 */
namespace SytaDor.Features
{
    using System.Globalization;

    public abstract class NtiFeatureBoolVal : NtiFeatureQuantityVal
    {
        public bool IsEnabled
        {
            get
            {
                var tmp = false;
                // TryParse leaves tmp false for null or unparseable text, so a missing value reads
                // as disabled.
                bool.TryParse(Value, out tmp);
                return tmp;
            }

            set
            {
                Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override int Quantity
        {
            get
            {
                return IsEnabled ? 1 : 0;
            }

            set
            {
                // Any positive quantity enables the feature, and zero or negative disables it. For
                // example, setting 5 stores "True", which reads back as 1.
                IsEnabled = value > 0 ? true : false;
            }
        }

        public override string DisplayVal
        {
            get
            {
                // DisplayVal shows "1" or "0", while NtiEncodeVal writes "True" or "False" into
                // the property text.
                return Quantity.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override string NtiEncodeVal
        {
            get
            {
                return IsEnabled.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
