// Stand-in for the game's server: the system unlocks. The role attribute SystemState holds a bit per ESystemType (bit
// type - 1, as SystemUnlockTools reads it); a system of the client's SystemUnlockDB opens when the role reaches the
// row's UnlockGrade and has passed its UnlockLevelId: the server sets the bit and sends SystemUnlockNtf, and the
// system's warn (NoviceSystemStateUpdateNtf) until the client turns it off (DisableSystemEffectReq).
using System.Collections.Generic;
using System.Linq;
using Common;
using Protocols;

namespace GameServerStandIn
{
    public static class SystemUnlockHandlers
    {
        /// <summary>
        /// Opens the systems whose condition the role now meets (after its level or pass changed).
        /// </summary>
        public static void Check(Connection c, Role role)
        {
            Unlock(c, role, MallPayHandlers.Rows<SystemUnlockdata>("SystemUnlockDB", "SystemDatas")
                .Where(r => role.Attr("Level") >= r.UnlockGrade && role.Attr("PassLevelId") >= r.UnlockLevelId).Select(r => r.SystemType));
        }

        /// <summary>
        /// Opens the systems that are still locked and tells the client.
        /// </summary>
        public static void Unlock(Connection c, Role role, IEnumerable<ESystemType> systems)
        {
            List<ESystemType> opened = systems.Where(s => (role.Attr("SystemState") >> ((int)s - 1) & 1) == 0).Distinct().ToList();
            if (opened.Count == 0)
            {
                return;
            }
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "SystemState", opened.Aggregate(0, (bits, s) => bits | 1 << ((int)s - 1)) } }, new Dictionary<int, int>());
            c.Send(new SystemUnlockNtf { SystemTypes = opened });
            foreach (ESystemType s in opened)
            {
                role.SystemWarns[s] = true;
                c.Send(new NoviceSystemStateUpdateNtf { SystemType = s, State = true });
            }
        }
    }
}
