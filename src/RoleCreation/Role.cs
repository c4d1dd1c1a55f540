/*
 * Base for created roles. InitRoleInfo copies name, role type and sex from the order and stores
 * the body object, and Destroy destroys that body. ModelDisplayActor overrides both and calls
 * these base versions.
 */
using System;
using UnityEngine;

namespace RoleCreation
{
    public abstract class Role
    {
        public string Name;
        public RoleType RoleType;
        public SexType Sex;
        public GameObject Body;

        protected Role()
        {
        }

        public virtual void InitRoleInfo(RoleOrder order, GameObject body)
        {
            Name = order.RoleName;
            RoleType = order.RoleType;
            Sex = order.Sex;
            Body = body;
        }

        public virtual void Destroy()
        {
            // Only the body object is destroyed here; subclasses release their own loaded assets
            // before calling this.
            UnityEngine.Object.Destroy(Body);
        }

    }
}
