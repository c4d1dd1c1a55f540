/*
 * A single RoleManager, made on first read of Instance, picks a factory for each order and holds
 * the finished roles in a map keyed first by RoleType, then by role name. Lookups return null for
 * a null name or a missing entry, and the body and MotionController lookups build on GetRole.
 * Every path that takes a role out of the map, whether replacing, removing or clearing, calls
 * Destroy on it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RoleCreation
{
    /// <summary>
    /// Builds roles from orders and keeps them by RoleType and name. A ModelOrder is built by the
    /// ModelFactory, a CharacterOrder for clothes display by the ClothesItemFactory, any other
    /// CharacterOrder by the CharacterFactory. The loader registers the role when the build ends.
    /// </summary>
    public class RoleManager
    {
        static RoleManager instance;

        public static RoleManager Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new RoleManager();
                }
                return instance;
            }
        }

        Dictionary<RoleType, Dictionary<string, Role>> roles = new Dictionary<RoleType, Dictionary<string, Role>>();

        public RoleLoader CreateRole(RoleOrder order)
        {
            IRoleFactory factory;
            // The ModelOrder test comes first, so a ModelOrder whose RoleType is ClothesDisplay
            // still goes to the ModelFactory.
            if (order is ModelOrder)
            {
                factory = new ModelFactory();
            }
            else if (order.RoleType == RoleType.ClothesDisplay)
            {
                factory = new ClothesItemFactory();
            }
            else
            {
                factory = new CharacterFactory();
            }
            RoleLoader loader = new RoleLoader();
            // The loader is given to the factory and also stores what Build returns, so the caller
            // gets the whole build through one object.
            loader.Itor = factory.Build(order, loader);
            return loader;
        }

        /// <summary>
        /// A role of the same type and name is replaced and destroyed.
        /// </summary>
        public void AddRole(RoleType type, Role role)
        {
            Dictionary<string, Role> typeRoles;
            if (!roles.TryGetValue(type, out typeRoles))
            {
                typeRoles = new Dictionary<string, Role>();
                roles[type] = typeRoles;
            }
            Role old;
            // Re-adding the same Role instance under its name keeps it alive; only a different
            // role already stored under that name is destroyed.
            if (typeRoles.TryGetValue(role.Name, out old) && old != role)
            {
                old.Destroy();
            }
            typeRoles[role.Name] = role;
        }

        public Role GetRole(RoleType type, string name)
        {
            Dictionary<string, Role> typeRoles;
            Role role = null;
            // A null name is refused here because Dictionary lookups throw on a null key.
            if (null != name && roles.TryGetValue(type, out typeRoles))
            {
                typeRoles.TryGetValue(name, out role);
            }
            return role;
        }

        public GameObject GetRoleBody(RoleType type, string name)
        {
            Role role = GetRole(type, name);
            return null != role ? role.Body : null;
        }

        public MotionController GetPlayerMotionController(RoleType type, string name)
        {
            GameObject body = GetRoleBody(type, name);
            return null != body ? body.GetComponent<MotionController>() : null;
        }

        public void RemoveRole(RoleType type, string name)
        {
            Dictionary<string, Role> typeRoles;
            Role role;
            // A type's inner map is kept even after its last role is removed.
            if (null != name && roles.TryGetValue(type, out typeRoles) && typeRoles.TryGetValue(name, out role))
            {
                typeRoles.Remove(name);
                role.Destroy();
            }
        }

        /// <summary>
        /// Removes the roles of that name of every type.
        /// </summary>
        public void RemoveRole(string name)
        {
            foreach (RoleType type in new List<RoleType>(roles.Keys))
            {
                RemoveRole(type, name);
            }
        }

        public void Clear()
        {
            foreach (Dictionary<string, Role> typeRoles in roles.Values)
            {
                foreach (Role role in typeRoles.Values)
                {
                    role.Destroy();
                }
            }
            // The maps are cleared only after every role is destroyed, so GetRole then returns
            // null for any type and name.
            roles.Clear();
        }
    }
}
