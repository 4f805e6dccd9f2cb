/*
 * Maps each block transfer status to localized text through resource keys, returning one string
 * per call.
 */
namespace SytaDor.Util.ComEnum {
	public static class BlockTransferStatusExtension {
		public static string Description(this BtStatus error) {
			string des = string.Empty;

			switch(error) {
				case BtStatus.ACCEPTED:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_1");
					break;
				case BtStatus.REJECTED_UR_LOCKED:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_2");
					break;
				case BtStatus.REJECTED_UR_MATCH:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_3");
					break;
				case BtStatus.TRANSFER_COMPLETE:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_4");
					break;
				case BtStatus.TRANSFERING:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_5");
					break;
				case BtStatus.ERROR:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_6");
					break;
				// The fallback reuses KEY_3, so an unlisted status shows the same text as
				// REJECTED_UR_MATCH and cannot be told apart from it on screen.
				default:
					des = Translator.Lang.GetString("@Block_Tranfer_Status_KEY_3");
					break;
			}

			return des;
		}
	}
}
