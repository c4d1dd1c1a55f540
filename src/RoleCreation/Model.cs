/*
 * A role that creates a ModelCombinKit when its info is initialised, and has the kit release its
 * model before base destruction.
 */
using UnityEngine;

namespace RoleCreation
{
	public class Model : Role
	{
		public ModelCombinKit CombinKit;

		public Model()
		{
		}

		public override void InitRoleInfo(RoleOrder order, GameObject body)
		{
			base.InitRoleInfo(order, body);
			this.CombinKit = new ModelCombinKit(this);
		}

		public override void Destroy()
		{
			if (this.CombinKit != null)
			{
				this.CombinKit.ReleaseModel();
			}
			base.Destroy();
		}
	}
}
