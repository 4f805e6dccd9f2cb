using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections;

namespace Trident
{    
	#region FieldValidationRangeValidator Class
	
	/// <summary>Contains an ArrayList of FieldValidationRule objects.
	/// Each rule may be used to validate the value of a member 
	/// variable in an object.  The ValidationRules may be serialized 
	/// so that validation may be performed externally from the code.
	/// </summary>
	public abstract class FieldRangeValidator
	{
		#region FieldRangeValidator Constructors
		
		/// <summary>Primary constructor.  Calls abstract method.</summary>.
		public FieldRangeValidator()
		{
			// This virtual call runs before any derived constructor body. Derived fields set in
			// their constructors are not yet assigned when initializeValidationRules runs.
			initializeValidationRules();
		}
		#endregion

		/// <summary>Abstract method to load the ValidationRules field.</summary>.
		protected abstract void initializeValidationRules();

		#region FieldRangeValidator Properties

		/// <summary>List of validation requirements.</summary>
		public ArrayList ValidationRules
		{
			get
			{
				return validationRules;
			}
			set
			{
				validationRules = value;
			}
		}
		#endregion

		#region Fields
		
		/// <summary>List of validation requirements.</summary>
		protected ArrayList validationRules = new ArrayList();
		#endregion
		
		/// <summary>Returns a list of errors against the given object.</summary>
		/// <param name="obj">The object to be checked.</param>
		public ArrayList RetrieveValidationErrors(Object obj)
		{
			ArrayList errorList = new ArrayList();

			// A null obj throws here.
			Type objType = obj.GetType();
			//Loop through the list of rules.
			foreach (FieldValidationRule rule in validationRules)
			{
				//Retrieve a reference to the field to be evaluated.
				FieldInfo field = objType.GetField(rule.FieldName);
				// Only public instance fields are found by GetField with the name alone.
				// Properties and non-public fields are skipped silently.
				if(field != null)
				{
					//Retrieve the current value of the field.
					object val = field.GetValue(obj);
					//Check against the value defined by the rule.
					if(!IsFieldValid(
						rule, (int)val))
					{
						//Retain the value if an error was found.
						FieldValidationError error
							= new FieldValidationError(
							rule, (int)val);
						//Add the item to the list of errors.
						errorList.Add(error);
					} //endif
				} //endif
			}//end for each
			
			//Return the list of errors.
			return errorList;

		}
		
		/// <summary>Checks the value against the passed rule.</summary>
		/// <param name="rule">The rule to check against.</param>
		/// <param name="value">The value to check.</param>
		public bool IsFieldValid(FieldValidationRule rule, int value)
		{
			bool isValid = false;
			
			// Both bounds are inclusive.
			if(value >= rule.MinValue && value <= rule.MaxValue)
			{
				isValid = true;
			}

			return isValid;
		}

	#endregion
	}
}
