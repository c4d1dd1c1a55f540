/*
 * Singleton registry connecting observable subjects to UI observers by class name and property
 * name. Subjects are recorded under their short type name as weak references, and observers are
 * kept in lists keyed "ClassName.PropertyName". A subject pushes a change through Notify, which
 * finds the observers of its type and property; a newly enabled observer pulls current values
 * through Fetch, which reads the property or field by reflection from every live recorded subject
 * of its class. Both paths filter by the observer's ObjectLimitInfo in CheckObject, and dead weak
 * references are pruned while lists are scanned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Protocols;

    public class StateChangeManager
    {
		// 订阅者 通过自身类型来分类
        private Dictionary<string, List<IStateObserver>> observerDic = new Dictionary<string, List<IStateObserver>>();

		// 可订阅者 通过类型来分类
		private Dictionary<string, List<WeakReference>> subejctDic = new Dictionary<string, List<WeakReference>>();

		public static readonly StateChangeManager Instance = new StateChangeManager ();

		private StateChangeManager(){

		}

		// 报名：订阅者
		public void Register(IStateObserver observer)
		{
			if (observer == null || observer.SubjectPropInfo == null) {
				Logger.LogWarning ("StateChangeManager.Register observer or SubjectPropInfo is null.");
				return;
			}
			if(string.IsNullOrEmpty(observer.SubjectClassName) || string.IsNullOrEmpty(observer.SubjectPropInfo.PropertyName) ){
				Logger.LogError(string.Format("IStateObserver information-missing for [{0}].", observer));
				return;
			}
			//  类名.属性名 -> 关注此属性的订阅者
			string classPropKey = observer.SubjectClassName + "." + observer.SubjectPropInfo.PropertyName;

			List<IStateObserver> observerLst = null;
			if (!observerDic.TryGetValue (classPropKey, out observerLst)) {
				observerLst = new List<IStateObserver>();
				observerDic [classPropKey] = observerLst;
			}
			// A duplicate registration is ignored, so each observer is notified once per change.
			if(!observerLst.Contains(observer)){
				observerLst.Add(observer);
			}
		}

		public void Unregister(IStateObserver observer)
		{
			if (observer == null || observer.SubjectPropInfo == null) {
				Logger.LogWarning ("StateChangeManager.Unregister observer or SubjectPropInfo is null.");
				return;
			}
			if(string.IsNullOrEmpty(observer.SubjectClassName) || string.IsNullOrEmpty(observer.SubjectPropInfo.PropertyName) ){
				Logger.LogError(string.Format("IStateObserver information-missing for [{0}].", observer));
				return;
			}
			//  类名.属性名 -> 关注此属性的订阅者
			string classPropKey = observer.SubjectClassName + "." + observer.SubjectPropInfo.PropertyName;

			List<IStateObserver> observerLst = null;
			if (observerDic.TryGetValue (classPropKey, out observerLst)) {
				// The list stays in the dictionary even when it becomes empty.
				observerLst.Remove(observer);
			}
		}

        // 检查订阅者、被通知者观察条件
		// 观察条件相等：返回 true
		private bool CheckObject(IStateObserver observer, object targetObj)
        {
            if (GlobalFunc.CheckField("StateChangeManager.CheckObject", observer))
            {
                PropInfo observerLimitInfo = observer.ObjectLimitInfo;
				
				// An observer with no complete limit accepts every subject of its class.
				if (observerLimitInfo == null || observerLimitInfo.PropertyType == TypeCode.Empty
					|| string.IsNullOrEmpty(observerLimitInfo.PropertyName)
					|| string.IsNullOrEmpty(observerLimitInfo.PropertyVal))
                {
                    return true;
                }
				
                //获取被观察对象的条件属性的值
                Type targetType = targetObj.GetType();
                PropertyInfo subjectPropInfo = ReflectionCache.GetPropertyInfo(targetType, observerLimitInfo.PropertyName);
				if(subjectPropInfo != null){
					object subjectVal = subjectPropInfo.GetValue(targetObj, BindingFlags.GetProperty, null, null, null);
					// Example: limit PropertyName "Id", PropertyType Int32, PropertyVal "5"
					// becomes boxed int 5 and matches a subject whose Id is 5; a long property of
					// value 5 would not, since Equals also compares types.
					object limitVal = Convert.ChangeType (observerLimitInfo.PropertyVal, observerLimitInfo.PropertyType);
					if(subjectVal != null && limitVal != null && subjectVal.Equals(limitVal)){
						return true;
					}
				}
            }
			// Also reached when the limit property is missing on the subject; limits are read only
			// from properties, not fields.
			return false;
		}

		
		public void Notify(object targetObj, string propName, object propVal)
		{
			if (GlobalFunc.CheckField ("StateChangeManager.Notify", targetObj)) {
				Type classType = targetObj.GetType ();

				List<IStateObserver> observerLst = null;
				// Only the runtime type name is tried, so an instance of a subclass reaches
				// observers of the subclass name only.
				if (observerDic.TryGetValue (classType.Name + "." + propName, out observerLst)) {
					IStateObserver observer = null;
					// Walking backwards lets RemoveAt drop entries without skipping unvisited
					// ones.
					for (int i = observerLst.Count - 1; i >= 0; i--) {
						observer = observerLst[i];
						if (observer == null) {
							observerLst.RemoveAt (i);
						} else {
							// 观察者、被通知者 观测条件
							if (CheckObject(observer, targetObj)) {
									observer.Notify (targetObj, propVal);
							}
						}
					}
				}
			}
		}

		//从 可观察对象中和订阅者匹配的对象中，去到 对应的值，通知 订阅者做出反应。
		public void Fetch(IStateObserver observer)
		{
			if (observer == null || string.IsNullOrEmpty (observer.SubjectClassName)) {
				Logger.LogWarning ("StateChangeManager.Fetch observer is null or SubjectClassName is empty.");
				return;
			}
			List<WeakReference> subjectRefer = null;
			// 1. 找到可观察者 比对
			// 1.1 必需满足的条件 ： 属性名相同、属性值相同
			// 2. 取值 并通知。
			if (subejctDic.TryGetValue (observer.SubjectClassName, out subjectRefer)) {
				WeakReference def = null;
				object subjectObj = null;
				
				// 遍历 可以通知的对象。
				for(int i = subjectRefer.Count - 1; i >= 0; i--)
				{
					def = subjectRefer [i];
					// Collected subjects are removed as they are found.
					if (!def.IsAlive) {
						subjectRefer.RemoveAt(i);
						continue;
					}
					if(CheckObject(observer, def.Target)){

						subjectObj = def.Target;
						object subjectPropVal = null;
						// A public property is tried first and a public field second.
						PropertyInfo reflectPropInfo = ReflectionCache.GetPropertyInfo(subjectObj.GetType(), observer.SubjectPropInfo.PropertyName);
						if(reflectPropInfo != null){
							// 目前只考虑 public取值。
							subjectPropVal = reflectPropInfo.GetValue(subjectObj, BindingFlags.GetProperty, null, null, null);
						}else{
							FieldInfo fieldInfo = ReflectionCache.GetFieldInfo(subjectObj.GetType(), observer.SubjectPropInfo.PropertyName);
							if(fieldInfo != null){
								subjectPropVal = fieldInfo.GetValue(subjectObj);
							}else{
								// With neither, Fetch stops at once, so subjects earlier in the
								// list are not visited.
								return ;
							}
						}
						// The observer receives the subject and the raw value, possibly null.
						observer.Notify(subjectObj, subjectPropVal);
					}
				}
			}
		}

		// 提示：所有观察的对象必需提前声明才可以生效。
		public void RecordSubject(object subject)
		{
			if (!GlobalFunc.CheckField("StateChangeManager.RecordSubject", subject)) {
				return;
			}
			string classType = subject.GetType().Name;
			
			List<WeakReference> subjectRefer = null;
			if (!subejctDic.TryGetValue (classType, out subjectRefer)) {
				subjectRefer = new List<WeakReference>();
				subejctDic[classType] = subjectRefer;
			}
			// FindTarget also prunes dead references while checking for this object.
			if (FindTarget (subjectRefer, subject) >= 0) {
				// 此对象已经记录尽量不做重复记录
				return;
			}
			subjectRefer.Add (new WeakReference(subject));
		}

		public void RemoveSubject(object subject){
			if (!GlobalFunc.CheckField("StateChangeManager.Register", subject)) {
				return;
			}
			string classType = subject.GetType().Name;
			
			List<WeakReference> subjectRefer = null;
			if (subejctDic.TryGetValue (classType, out subjectRefer)) {
				int index = FindTarget (subjectRefer, subject);
				if(index >= 0){
					subjectRefer.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Matches by reference, scanning backwards and removing dead references on the way;
		/// returns the index or -1. Since removals happen only above the position still being
		/// scanned, the returned index stays valid for RemoveSubject.
		/// </summary>
		private int FindTarget(List<WeakReference> references, object target){

			WeakReference wr = null;
			for (int i = references.Count-1; i >=0; i--) {
				wr = references [i];
				if (wr.IsAlive) {
					if (wr.Target == target) {
						return i;
					}
				} else {
					references.RemoveAt (i);
				}
			}
			return -1;
		}
    }
