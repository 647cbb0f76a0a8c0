/*
 * Describes one serializable criteria field by its field type, input type and designation, with an
 * optional name and free-form item data. The parameterless constructor leaves every member at its
 * default so a serializer can create the object and fill it through the setters. The other
 * constructors set the three enum values, and the longer one also sets the name.
 */
using System;
namespace SPACommon
{

	[Serializable()]
	public class CriteriaFieldDefinition
	{
		private CriteriaFieldType fieldType;
		private CriteriaInputType inputType;
		private CriteriaFieldDesignation designation;
		public CriteriaFieldType FieldType {
			get { return fieldType; }
			set { fieldType = value; }
		}
		public CriteriaInputType InputType {
			get { return inputType; }
			set { inputType = value; }
		}
		public CriteriaFieldDesignation Designation {
			get { return designation; }
			set { designation = value; }
		}
		public string Name { get; set; }
		public string ItemData { get; set; }

		/// <summary>
		/// Creates a default instance of the object.
		/// </summary>
		/// <remarks>This constructor is necessary for the serialization operations.</remarks>
		public CriteriaFieldDefinition()
		{
		}

		/// <summary>
		/// Name and ItemData stay null with this constructor, and ItemData is set by neither
		/// constructor.
		/// </summary>
		public CriteriaFieldDefinition(CriteriaFieldType fieldType, CriteriaInputType inputType, CriteriaFieldDesignation designation)
		{
			this.fieldType = fieldType;
			this.inputType = inputType;
			this.designation = designation;
		}

		public CriteriaFieldDefinition(CriteriaFieldType fieldType, CriteriaInputType inputType, CriteriaFieldDesignation designation, string name)
		{
			this.fieldType = fieldType;
			this.inputType = inputType;
			this.designation = designation;
			Name = name;
		}
	}

}
