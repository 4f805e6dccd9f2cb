/*
 * Carries a feature key, product, activation id and the count to add to that activation.
 */
using System;

namespace SytaDor.Features.Flex
{
    public class FlexAIdCountIncrement
    {
        public NtiFeatureKey Key { get; set; }
        public FlexProduct Product { get; set; }
        public String ActivationId { get; set; }
        public Int32 AmountToIncrement { get; set; }
    }

}
