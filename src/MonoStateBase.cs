/*
 * Base for UI components that show a property of recorded subjects: the serialized class name,
 * property and limit choose the StateChangeManager key and the subjects it accepts, and subclasses
 * render values in Notify. OnEnable registers and then fetches current values, and OnDisable
 * unregisters.
 */
using Protocols;
using UnityEngine;


/// <summary>
/// 提供针对UI组件的状态变化，
/// </summary>
public abstract class MonoStateBase : MonoBehaviour, IStateObserver
{
#pragma warning disable 0649
	/// <summary>
	/// 通知的类名、一般是属性的容器
	/// </summary>
	[SerializeField]
	protected string subjectClassName;
    /// <summary>
    /// 被通知的属性名
    /// </summary>
	[SerializeField]
	protected PropInfo subjectProp;
    /// <summary>
    /// 通知发生变化的源头对象
    /// </summary>
	[SerializeField]
	protected PropInfo objectLimit;
#pragma warning restore 0649

    public string SubjectClassName {
		get { return subjectClassName; }
	}

	public PropInfo SubjectPropInfo {
		get { return subjectProp; }
	}

	public PropInfo ObjectLimitInfo{
		get { return objectLimit; }
	}

    public abstract void Notify (object subjectObj, object val);

    protected virtual void OnEnable()
    {
		StateChangeManager.Instance.Register (this);
		// Fetch comes after Register so the component shows the present value at once instead of
		// waiting for the next change.
		StateChangeManager.Instance.Fetch (this);
    }

    protected virtual void OnDisable()
    {
		StateChangeManager.Instance.Unregister (this);
    }
}
