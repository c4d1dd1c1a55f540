using System;
using System.Collections.Generic;

namespace Otome
{
	/// <summary>
	/// The saved fields of one importer object, written and read by OtomeSerializeOverrider.
	/// </summary>
	[Serializable]
	public class OtomeSerializeStuct
	{
		public string identify;
		public int instanceID;
		public List<OtomeSerializeValuePair> list = new List<OtomeSerializeValuePair>();
	}
}
