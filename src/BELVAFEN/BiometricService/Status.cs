namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// Values match HTTP status codes so library results can be returned directly as the response
    /// status.
    /// </summary>
    public enum AUTH_STATUS
    {
        OK = 0,
        BAD_REQUEST = 400,          // The server could not understand the request due to invalid syntax.
        FORBIDDEN = 403,            // The client does not have the access rights to the content.
        NOTFOUND = 404,             // The server cannot find the requested resource.
        TIMEOUT = 408,              // The user's time has expired.
        CONFLICT = 409,             // The resource the client tried to create already exists.
        INTERNAL_ERROR = 500        // The server has encountered a serious but unknown problem.
    }

    /// <summary>
    /// The numeric values form part of the command packet passed to the library, so renumbering
    /// would change which command the library sees.
    /// </summary>
    public enum CmdType
    {
        cmdDISCOVER = 0,
        cmdENROLL = 1,
        cmdVERIFY = 2,
        cmdDELETE = 3,
        cmdUPDATE_UserKey = 4,
        cmdUPDATE_ServerKey = 5,
        cmdSEARCH = 6
    }
}
