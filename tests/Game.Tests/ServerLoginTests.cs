using System.Net.Sockets;
using Protocols;
using Xunit;
using static Protocols.Error;

public class ServerLoginTests
{
    [Fact]
    public void ServerStandInAppliesTheAccountRules()
    {
        // Two seeded accounts: ann is active and off is disabled; bob exists only after the create
        // request.
        PlayerRun.Serve("{\"accounts\":[{\"account\":\"ann\",\"password\":\"pw\"},{\"account\":\"off\",\"password\":\"pw\",\"disabled\":true}]}", 1, (server, streams) =>
        {
            NetworkStream stream = streams[0];
            Assert.True(((HeartbeatCfgNtf)Protocol.Read(stream).GetBody()).interval > 0);
            Assert.Equal(ErrorID.Error_Cannot_Find_Account, PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "bob", password = "pw" }).errorCode);
            Assert.Equal(ErrorID.Error_Password_Check_Failed, PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "ann", password = "px" }).errorCode);
            Assert.Equal(ErrorID.Error_Account_Disable, PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "off", password = "pw" }).errorCode);
            Assert.Equal(ErrorID.Error_Create_Duplicated_Account, PlayerRun.Ask<CreateAccountRsp>(stream, new CreateAccountReq { account = "ann", password = "x" }).errorCode);
            // Creating bob has to come after the failed bob login and before the successful one.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<CreateAccountRsp>(stream, new CreateAccountReq { account = "bob", password = "pw" }).errorCode);
            UserLoginRsp login = PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "bob", password = "pw" });
            Assert.Equal(ErrorID.Success, login.errorCode);
            Assert.True(login.firstLogin);
            // A successful login is followed by a role notice whose Attr entry holds the player's
            // attributes.
            Assert.IsType<PlayerAttrClientNtf>(((RoleLoginNtf)Protocol.Read(stream).GetBody()).infos[EPlayerInfoType.Attr]);
        });
    }
}
