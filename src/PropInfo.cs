/*
 * Serializable record of a property name, its TypeCode and its value as text; readers turn
 * PropertyVal into a typed value with Convert.ChangeType(PropertyVal, PropertyType).
 */
using System;
using UnityEngine;



    [System.Serializable]
    public class PropInfo
    {
        public string PropertyName;     // 属性名
		public TypeCode PropertyType;	// 属性类型
        public string PropertyVal;      // 属性值
		public PropInfo(string propName, TypeCode propType, string propVal){
			PropertyName = propName;
			PropertyType = propType;
			PropertyVal = propVal;
		}

		public override string ToString ()
		{
			return string.Format("PropertyName = {0}, PropertyType = {1}, PropertyVal = {2}", PropertyName, PropertyType, PropertyVal);
		}
    }
