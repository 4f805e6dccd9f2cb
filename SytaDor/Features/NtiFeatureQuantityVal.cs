/*
 * Stores a counted feature as an invariant-culture integer string in Value.
 */
namespace SytaDor.Features
{
    using System.Globalization;

    public abstract class NtiFeatureQuantityVal : NtiFeature
    {
        public virtual int Quantity
        {
            get
            {
                var tmp = -1;
                // An unparseable or null Value reads as 0, because TryParse writes 0 to tmp on
                // failure.
                int.TryParse(Value, out tmp);
                return tmp;
            }

            set
            {
                this.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override string DisplayVal
        {
            get
            {
                return Value;
            }
        }
    }
}
