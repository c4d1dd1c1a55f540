/*
 * Enables m_MarkSprite when the observed number, or the Count of an observed collection, stands in
 * relation m_Compare to the value configured in subjectProp.
 */
using System;
using UnityEngine;

    public class UI_NumberCompareMark : MonoStateBase
    {
        public enum ECompareType
        {
            Number =0,
            CollectionCount,        // ICollection.Count 的数值。
        }

        [SerializeField]
        UISprite m_MarkSprite;

        // 比较 类型
        public ECompareType m_CompareType;

        // 比较 符号
        public EComparisonOperator m_Compare;
		
		/// <summary>
		/// Null on either side gives false; Equal uses Equals, and Gt and Lt use CompareTo, which
		/// for built-in numeric types throws ArgumentException when the two boxed types differ.
		/// </summary>
		public static	bool Compare(IComparable propVal, IComparable configVal, EComparisonOperator oper){

			if (propVal == null || configVal == null) {
				return false;
			}
			switch (oper){
			case EComparisonOperator.Equal:
				return propVal.Equals(configVal);
			case EComparisonOperator.Gt:
				return propVal.CompareTo(configVal) > 0;
			case EComparisonOperator.Lt:
				return propVal.CompareTo(configVal) < 0;
			}
			// Any other operator gives false.
			return false;
		}
		

		public override void Notify (object subjectObj, object val)
		{
			if (m_MarkSprite == null)
				return;
			
			bool flag = false;
			switch (m_CompareType) {
			case ECompareType.CollectionCount:
				flag = CollectionCountCompare(val);
				break;
			case ECompareType.Number:
				flag = NumberCompare(val);
				break;
			}

			m_MarkSprite.enabled = flag;
		}

		private bool NumberCompare(object subjectVal){
			return Compare ((subjectVal as IComparable), Convert.ChangeType (subjectProp.PropertyVal, subjectProp.PropertyType) as IComparable, m_Compare);
		}

		private bool CollectionCountCompare(object subjectVal){
			System.Collections.ICollection collection = subjectVal as System.Collections.ICollection;
			if (collection != null) {
				int limitVal = -1;
				// The limit is parsed as an int regardless of PropertyType; e.g. "0" with Gt shows
				// the sprite for a non-empty collection, and an unparsable value gives false.
				if (int.TryParse (subjectProp.PropertyVal, out limitVal)) {
					return Compare (collection.Count, limitVal, m_Compare);
				}
			} else {
				Logger.LogError ("'val' can't convert to ICollection");
			}
			return false;
		}
    }
