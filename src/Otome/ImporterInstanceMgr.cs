using System.Collections.Generic;

namespace Otome
{
	public class ImporterInstanceMgr
	{
		static int instanceCount = 0;
		/// <summary>
		/// Holds strong references; an instance stays reachable until UnregisterInstance removes
		/// it.
		/// </summary>
		static Dictionary<int, OtomeImporter> instanceDic = new Dictionary<int, OtomeImporter>();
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
			imp.SetInstanceID(++instanceCount);
			instanceDic.Add(imp.GetInstanceID(),imp);
		}

		public static void UnregisterInstance( OtomeImporter imp)
		{
			instanceDic.Remove(imp.GetInstanceID());
		}

		public static OtomeImporter FindInstance(int instanceID)
		{
			// Null for an unknown or unregistered id.
			OtomeImporter retOtoImp = null;
			instanceDic.TryGetValue(instanceID, out retOtoImp);
			return retOtoImp;
		}
	}
}
