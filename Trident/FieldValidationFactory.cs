namespace Trident
{
	#region FieldValidationFactory
	
	/// <summary>Acts as an interface for deriving
	/// concrete FieldValidationFactory classes.</summary>
	public abstract class FieldValidationFactory
	{
		/// <summary>Returns the validator for the given object.</summary>
		public abstract FieldRangeValidator GetValidator(object obj);
	}
	#endregion
}
