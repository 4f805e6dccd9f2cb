using System.Xml.Serialization;
using System.Text;

namespace Trident
{ 
	#region FieldValidationRule Class
	
	/// <summary>Defines the validation constraints for 
	/// a given field member variable.</summary>
	public class FieldValidationRule
	{
		#region FieldValidationRule Constructors
		
		/// <summary>Primary constructor.</summary>
		/// <param name="inFieldName">The FieldName value.</param>
		/// <param name="inDisplayName">The DisplayName value.</param>
		/// <param name="min">The MinValue value.</param>
		/// <param name="max">The MaxValue value.</param>
		public FieldValidationRule(string inFieldName,
			string inDisplayName, int min, int max)
		{
			// Nothing here checks that min is less than or equal to max. IsFieldValid rejects
			// every value when min is greater than max.
			fieldName = inFieldName;
			displayName = inDisplayName;
			minValue = min;
			maxValue = max;
		}
		
		/// <summary>Parameterless constructor, needed for serialization.</summary>
		public FieldValidationRule() {}
			
		#endregion
		
		#region FieldValidationRule Properties
		
		/// <summary>The name of the field for which this rule applies.</summary>
		public string FieldName
		{
			get
			{
				return fieldName;
			}
			set
			{
				fieldName = value;
			}
		}
		
		/// <summary>The human readable name of the field for 
		/// which this rule applies.</summary>
		public string DisplayName
		{
			get
			{
				return displayName;
			}
			set
			{
				displayName = value;
			}
		}
		
		/// <summary>The lower bound of the field's valid range of values.</summary>
		public int MinValue
		{
			get
			{
				return minValue;
			}
			set
			{
				minValue = value;
			}
		}
		
		/// <summary>The upper bound of the field's valid range of values.</summary>
		public int MaxValue
		{
			get
			{
				return maxValue;
			}
			set
			{
				maxValue = value;
			}
		}
		
		#endregion
		
		private string fieldName = "";
		private string displayName = "";
		private int minValue;
		private int maxValue;

		/// <summary>Returns this validation rule as a human 
		/// readable error message.</summary>
		public override string ToString()
		{
			// Example: DisplayName "Port", min 1, max 65535 gives "The Port field must be a value
			// within the range of 1 and 65535."
			StringBuilder returnString = new StringBuilder();
			returnString.Append("The ");
			returnString.Append(displayName);
			returnString.Append(" field must be a value within the range of ");
			returnString.Append(minValue.ToString());
			returnString.Append(" and ");
			returnString.Append(maxValue.ToString());
			returnString.Append(".");
			return returnString.ToString();
		}
	}
	#endregion

	#region FieldValidationError Class
	
	/// <summary>Extends the FieldValidationRule class so that it
	/// can also retain the value the field was set to.</summary>
	public class FieldValidationError : FieldValidationRule
	{
		int currentValue;
		
		/// <summary>Denotes the value the field was set to.</summary>
		public int CurrentValue
		{
			get
			{
				return currentValue;
			}
			set
			{
				currentValue = value;
			}
		}

		/// <summary>Returns this validation rule as a human 
		/// readable error message.</summary>
		public override string ToString()
		{
			StringBuilder returnString = new StringBuilder();
			// The text is the base message plus the value. Example: "... range of 1 and 10. The
			// current value is 12."
			returnString.Append(base.ToString());
			returnString.Append(" The current value is ");
			returnString.Append(currentValue.ToString());
			returnString.Append(".");
			return returnString.ToString();
		}

		/// <summary>Creates an error from the broken rule and
		/// the value the field was set to.</summary>
		public FieldValidationError(FieldValidationRule ruleBroken, int value)
		{
			// This copies the rule's settings, so later changes to the rule do not alter an error
			// already created.
			FieldName = ruleBroken.FieldName;
			DisplayName = ruleBroken.DisplayName;
			MinValue = ruleBroken.MinValue;
			MaxValue = ruleBroken.MaxValue;
			CurrentValue = value;
		}
	}
	#endregion


}
