/*
 * Declares a class with only an empty public constructor and no other members.
 */
namespace SytaDor.Util.ComEnum {
	public class SuRegStateEnumExtension {
		public SuRegStateEnumExtension() { }
	}
}
