/*
 * Enables m_MarkSprite only while the observed value equals subjectProp.PropertyVal converted to
 * subjectProp.PropertyType; e.g. Boolean with "True" shows it while the value is true.
 */
using System;
using UnityEngine;


    public class UI_BooleanMark : MonoStateBase
    {
        [SerializeField]
        UISprite m_MarkSprite;

		public override void Notify (object subjectObj, object val)
		{
			if (m_MarkSprite == null)
				return;
			
			object realVal = Convert.ChangeType(subjectProp.PropertyVal, subjectProp.PropertyType);
			bool flag = false;
			if (realVal != null) {
				flag = realVal.Equals (val);
			}
			m_MarkSprite.enabled = flag;
		}
    }
