using System;
using System.Collections.Generic;

namespace Otome
{
	public class ImporterInstanceMgr
	{
		static int instanceCount = 0;
		/// <summary>
		/// Holds weak references, so an instance nothing else holds is collected and its finalizer
		/// unregisters it (on the finalizer's thread, hence the locks).
		/// </summary>
		static Dictionary<int, WeakReference> instanceDic = new Dictionary<int, WeakReference>();
		/// <summary>
		/// Ids start from 2: the first registration pre-increments from 1.
		/// </summary>
		static ImporterInstanceMgr()
		{
			instanceCount = 1;
		}

		/// <summary>
		/// Ids only increase and are never reused.
		/// </summary>
		public static void RegisterIntance( OtomeImporter imp)
		{
			lock (instanceDic)
			{
				imp.SetInstanceID(++instanceCount);
				instanceDic.Add(imp.GetInstanceID(), new WeakReference(imp));
			}
		}

		public static void UnregisterInstance( OtomeImporter imp)
		{
			lock (instanceDic)
				instanceDic.Remove(imp.GetInstanceID());
		}

		public static OtomeImporter FindInstance(int instanceID)
		{
			// Null for an unknown or unregistered id.
			WeakReference retOtoImp = null;
			lock (instanceDic)
				instanceDic.TryGetValue(instanceID, out retOtoImp);
			return retOtoImp != null ? retOtoImp.Target as OtomeImporter : null;
		}
	}
}
