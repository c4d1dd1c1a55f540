// Stand-in for the game's server: heartbeat, accounts, login, relogin and logout.
using System;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public static class LoginHandlers
    {
        public static void Register(GameServer server)
        {
            server.On<HeartbeatInfo>((c, req) =>
            {
                c.Send(new HeartbeatInfoRsp());
                if (c.Role != null)
                {
                    MallPayHandlers.NewDay(c, c.Role, true);
                }
            });
            server.On<CreateAccountReq>(OnCreateAccount);
            server.On<UserLoginReq>(OnUserLogin);
            server.On<ReloginReq>(OnRelogin);
            server.On<UserLogoutReq>(OnUserLogout);
        }

        static void OnCreateAccount(Connection c, CreateAccountReq req)
        {
            CreateAccountRsp rsp = new CreateAccountRsp { req = req };
            if (string.IsNullOrEmpty(req.account) || string.IsNullOrEmpty(req.password))
            {
                rsp.errorCode = ErrorID.Failed;
            }
            else if (c.World.FindAccount(req.account) != null)
            {
                rsp.errorCode = ErrorID.Error_Create_Duplicated_Account;
            }
            else
            {
                c.World.Accounts.Add(new UserAccount { Account = req.account, Password = req.password });
            }
            c.Send(rsp);
        }

        static ErrorID Check(UserAccount account, string password)
        {
            if (account == null)
            {
                return ErrorID.Error_Cannot_Find_Account;
            }
            if (account.Password != password)
            {
                return ErrorID.Error_Password_Check_Failed;
            }
            return account.Disabled ? ErrorID.Error_Account_Disable : ErrorID.Success;
        }

        /// <summary>
        /// The role is created at the account's first login; the reply is followed by the role's attributes and the
        /// server time.
        /// </summary>
        static void OnUserLogin(Connection c, UserLoginReq req)
        {
            UserAccount account = c.World.FindAccount(req.account);
            UserLoginRsp rsp = new UserLoginRsp { account = req.account, platformType = req.platformType };
            rsp.errorCode = Check(account, req.password);
            if (rsp.errorCode != ErrorID.Success)
            {
                c.Send(rsp);
                return;
            }
            rsp.firstLogin = account.Role == null;
            if (rsp.firstLogin)
            {
                account.Role = c.World.CreateRole();
            }
            c.Server.Attach(c, account);
            rsp.roleID = account.Role.Id;
            rsp.roleName = account.Role.Name;
            rsp.zoneId = c.World.ZoneId;
            c.Send(rsp);
            MallPayHandlers.NewDay(c, account.Role, false);
            RoleLoginNtf ntf = new RoleLoginNtf();
            ntf.infos[EPlayerInfoType.Attr] = Attributes(account.Role);
            c.Send(ntf);
            c.Send(new SendSystemTimeNtf { Now = DateTime.Now });
        }

        /// <summary>
        /// The role's attributes under the names PlayerAttribute reads: Name, the numbers, and the equipped item per
        /// ItemType name.
        /// </summary>
        public static PlayerAttrClientNtf Attributes(Role role)
        {
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            ntf.SetAttr("Name", role.Name);
            foreach (var attr in role.Attrs)
            {
                ntf.SetAttr(attr.Key, attr.Value);
            }
            foreach (var equip in role.Equips)
            {
                ntf.SetAttr(equip.Key, equip.Value);
            }
            ntf.Encode();
            return ntf;
        }

        /// <summary>
        /// A reconnect resumes the role's session as it is; the client asks for nothing again.
        /// </summary>
        static void OnRelogin(Connection c, ReloginReq req)
        {
            UserAccount account = c.World.FindAccount(req.account);
            ErrorID error = Check(account, req.password);
            if (error == ErrorID.Success && account.Role == null)
            {
                error = ErrorID.Error_Cannot_Find_Account;
            }
            if (error == ErrorID.Success)
            {
                c.Server.Attach(c, account);
            }
            c.Send(new ReloginRsp { errorCode = error });
        }

        static void OnUserLogout(Connection c, UserLogoutReq req)
        {
            ErrorID error = c.Account != null ? ErrorID.Success : ErrorID.Failed;
            c.Account = null;
            c.Send(new UserLogoutRsp { ErrCode = error });
        }
    }
}
