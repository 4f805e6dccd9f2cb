/*
 * Formats the localized health issue text with the test type's numeric value as its argument.
 */
using System;

namespace SytaDor.Util.ComEnum {
	public static class DiagTestTypeExtension {
		public static string Description(this DiagTestType testType) {
			return String.Format(Translator.Lang.GetString("@SystemHealthIssue"), (int) testType);
		}
	}
}
