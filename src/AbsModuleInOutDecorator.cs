/*
 * Abstract base for decorators of an IModuleInOutCtrl: subclasses must implement DecorateModule,
 * while the async and sync init and finalize hooks do nothing unless overridden. Two flags, both
 * true by default, are exposed as read-write properties.
 */
using System.Collections;

public abstract class AbsModuleInOutDecorator : IModuleInOutCtrl {
	protected bool canHideLoading = true;
	protected bool isDelayHideLoading = true;

	public bool CanHideLoading {
		get {
			return canHideLoading;
		}
		set {
			canHideLoading = value;
		}
	}

	public bool IsDelayHideLoading {
		get {
			return isDelayHideLoading;
		}
		set {
			isDelayHideLoading = value;
		}
	}
	
	//-------------------------------------
	/// <summary>
	/// option: 装饰方法
	/// 优先一次只能装饰一个，避免装饰不同装饰者的同类型方法时，导致时序不可预期
	/// </summary>
	public abstract void DecorateModule(IModuleInOutCtrl ctrl);
	
	//-----------------
	public virtual IEnumerator InitAsync(object[] args) {
		yield break;
	}

	public virtual void InitSync(object[] args) {
	}

	public virtual IEnumerator FinilizeAsync() {
		yield break;
	}

	public virtual void FinilizeSync() {
	}
}
