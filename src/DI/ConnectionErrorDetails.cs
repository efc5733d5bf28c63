/*
 * Carries a failed DI login's error code, message and whether a HANA server was targeted, for the
 * ConnectionErrorEx event.
 */
namespace SBO.DI
{
    public class ConnectionErrorDetails
    {
        public int ErrorCode { get; }
        public string ErrorDescription { get; }

        public bool IsHana { get; }

        public ConnectionErrorDetails(int errorCode, string errorDescription, bool isHana)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            IsHana = isHana;
        }
    }
}
