using UnityEngine;
using MeltaNix;

public class ResultCode
{
    #region Error codes

    /// <summary>
    /// 901 and 902 are transport failures; -3 to 1 describe the server reply.
    /// </summary>
    public const int HTTP_ERROR = 902;

    public const int NOT_CONNECT = 901;

    /// <summary>
    /// ID not exist
    /// </summary>
    public const int NOT_FOUND = -2;

    /// <summary>
    /// Token mismatch or expired, user data mismatch
    /// </summary>
    public const int FAILED = -3;

    /// <summary>
    /// Parameter error with API definition.
    /// </summary>
    public const int BAD_REQUEST = -1;

    public const int SUCCESS = 1;

    #endregion
}
