namespace Protocols
{
    /// <summary>
    /// The server's result codes. Every success name is 0, as the code also compares results
    /// with 0; each failure has its own number.
    /// </summary>
    public static partial class Error
    {
        public enum ErrorID
        {
            Success = 0,
            SUCCESS = 0,
            Succeed = 0,
            SUCCEED = 0,
            OK = 0,
            NoError = 0,
            None = 0,

            Failed = 1,

            Error_Password_Check_Failed = 101,
            Error_Cannot_Find_Account = 102,
            Error_Account_Disable = 103,
            Error_Create_Duplicated_Account = 104,

            DiamondNotEnough = 201,
            GoldNotEnough = 202,
            TreasureBoxTokenNotEnough = 203,
            DrawStaminaLimit = 204,
            HasDrawed = 205,
            LevelLimitationReached = 206,
            Filter_CheckFailed = 207,
            PkPointNotEnough = 208,

            RedeemCodeIsused = 301,
            RedeemCodeTypeIsused = 302,

            AlreadyInGuild = 401,
            GuildMemberIsFull = 402,
            GuildNameDuplicated = 403,
        }
    }

    /// <summary>
    /// The same codes under the names other scripts give them. Each name is an ErrorID constant,
    /// so it compares with ErrorID fields; ErrorCode itself converts to and from ErrorID.
    /// </summary>
    public struct ErrorCode
    {
        public const Error.ErrorID OK = Error.ErrorID.OK;
        public const Error.ErrorID Success = Error.ErrorID.Success;
        public const Error.ErrorID SUCCESS = Error.ErrorID.SUCCESS;
        public const Error.ErrorID Error_Success = Error.ErrorID.Success;
        public const Error.ErrorID ERR_SUCCEED = Error.ErrorID.SUCCEED;

        public static class EnumErrorCode
        {
            public const Error.ErrorID SUCCESS = Error.ErrorID.SUCCESS;
        }

        private Error.ErrorID value;

        public static implicit operator ErrorCode(Error.ErrorID id)
        {
            ErrorCode code;
            code.value = id;
            return code;
        }

        public static implicit operator Error.ErrorID(ErrorCode code)
        {
            return code.value;
        }
    }

    public static class EErrorCode
    {
        public const Error.ErrorID EER_NoError = Error.ErrorID.NoError;
        public const Error.ErrorID SUCCESS = Error.ErrorID.SUCCESS;
    }

    public static class ERROR_CODE
    {
        public const Error.ErrorID ERR_SUCCEED = Error.ErrorID.SUCCEED;
    }

    public static class RetCode
    {
        public const Error.ErrorID RetSucceed = Error.ErrorID.Succeed;
    }
}
