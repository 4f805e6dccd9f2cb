/*
 * Localizes the Warning and Error event types through resource keys; any other value returns its
 * ToString text untranslated.
 */
namespace SytaDor.Util.ComEnum {
	public static class SystemHealthEventTypeExtension {
		public static string Description(this SystemHealthEventType systemHealthEventType) {
			string des = string.Empty;

			switch(systemHealthEventType) {
				case SystemHealthEventType.Warning:
					des = Translator.Lang.GetString("@SystemHealthType_WARNING");
					break;
				case SystemHealthEventType.Error:
					des = Translator.Lang.GetString("@SystemHealthType_ERROR");
					break;
				default:
					des = systemHealthEventType.ToString();
					break;
			}

			return des;
		}
	}
}
