/*
 * Two field attributes: one tags a field with a DataFieldType and an optional name, the other with
 * a DbFieldType.
 */
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
public class DataFieldAttribute : Attribute
	{
		public readonly DataFieldType Type;
		public DataFieldAttribute( DataFieldType op ) {
			Type = op;
		}

		string fieldName ;
		public string FieldName
		{
			get
			{
				return fieldName;
			}
			set
			{
				// An empty string is stored as null, so the getter never returns an empty name.
				fieldName = string.IsNullOrEmpty(value) ? null : value;
			}
		}
	}

[AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
public class DbFieldAttribute : Attribute
{
	public DbFieldAttribute( DbFieldType fieldType) {
		FieldType = fieldType;
	}

	public DbFieldType FieldType{get ; private set;}
}
