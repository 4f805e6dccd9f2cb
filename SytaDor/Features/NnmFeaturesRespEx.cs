/*
 * A network message with opcode 10 that carries two feature-property sets: the firmware-only
 * legacy features and the current ones. The constructor gives both sets an empty value, so neither
 * is null after construction. Accept hands the message to a visitor.
 */
namespace SytaDor.Features
{
    using SytaDor.Util.ComEnum;
    using SytaDor.Features.Flex;

    public class NnmFeaturesRespEx : NtiNetMsg
    {
        public const int OP_CODE = 10; // NNM_FEATURE_INFO_MSG_OPCODE

        /// <summary>
        /// These describe the key=value rows of the feature text. KEY_INDEX and VAL_INDEX are the
        /// positions in a row split on '='.
        /// </summary>
        public const string ITEM_SEPARATOR = "\r\n";
        public const char KEY_VAL_SEPARATOR = '=';

        public const int KEY_INDEX = 0;
        public const int VAL_INDEX = 1;

        /// <summary>
        /// Features that can be activated only by firmware (not via field)
        /// </summary>
        public NtiFeatureProperties LegacyProperties { get; set; }
        public NtiFeatureProperties CurrentProperties { get; set; }

        public override int OpCode { get { return NnmFeaturesRespEx.OP_CODE; } }

        public NnmFeaturesRespEx()
            : base()
        {
            LegacyProperties = new NtiFeatureProperties();
            CurrentProperties = new NtiFeatureProperties();
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
