/*
 * Gives fixed English names for the four listed log levels; any other value falls back to the
 * enum's ToString text.
 */
namespace SytaDor.Util.ComEnum {
	public static class DiagLogLevelEnumExtension {
		public static string Description(this DiagnosticLogLevel diagLevel) {
			string des = string.Empty;

			switch(diagLevel) {
				case DiagnosticLogLevel.None:
					des = "None";
					break;
				case DiagnosticLogLevel.Error:
					des = "Error";
					break;
				case DiagnosticLogLevel.Warning:
					des = "Warning";
					break;
				case DiagnosticLogLevel.Debug:
					des = "Debug";
					break;
				default:
					des = diagLevel.ToString();
					break;
			}

			return des;
		}
	}
}
