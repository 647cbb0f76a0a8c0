/*
 * Carries one named criteria input whose value may be of any type, tagged with an input type, a
 * sub-type and optionally the field definition it belongs to. SubType is NotSet unless the
 * four-argument constructor supplies one.
 */
using System;
namespace SPACommon
{

	[Serializable()]
	public class CriteriaInput
	{
		private CriteriaInputType inputType;
		private object inputValue;
		private string inputName;
		public CriteriaInputType InputType {
			get { return inputType; }
			set { inputType = value; }
		}
		public object InputValue {
			get { return inputValue; }
			set { inputValue = value; }
		}
		public string InputName {
			get { return inputName; }
			set { inputName = value; }
		}
		public CriteriaSubType SubType { get; set; }
		/// <summary>
		/// No constructor sets this, so it stays null until assigned.
		/// </summary>
		public CriteriaFieldDefinition FieldDef { get; set; }

		/// <summary>
		/// Creates a default instance of the object.
		/// </summary>
		/// <remarks>This constructor is necessary for the serialization operations.</remarks>
		public CriteriaInput()
		{
			SubType = CriteriaSubType.NotSet;
		}

		public CriteriaInput(string inputName, CriteriaInputType inputType, object inputValue)
		{
			this.inputName = inputName;
			this.inputType = inputType;
			this.inputValue = inputValue;
			SubType = CriteriaSubType.NotSet;
		}

		public CriteriaInput(string inputName, CriteriaInputType inputType, object inputValue, CriteriaSubType subType)
		{
			this.inputName = inputName;
			this.inputType = inputType;
			this.inputValue = inputValue;
			SubType = subType;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the clone shares the InputValue and FieldDef
		/// objects with the original, and changes made inside them show through both.
		/// </summary>
		public CriteriaInput Clone()
		{
			return (CriteriaInput)MemberwiseClone();
		}
	}

}
