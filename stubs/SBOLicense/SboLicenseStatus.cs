// Stand-in for the licence library's status enum: the statuses the add-on framework reads.
namespace SBOLicense
{
    /// <summary>
    /// The state of a licence or of one of its components.
    /// </summary>
    public enum SboLicenseStatus
    {
        Valid,
        Decrypted,
        NotValid,
        NotExists,
        LicenseDoesNotExist,
        LicenseMissing,
        Timeout,
        // The framework writes both spellings; they are one status.
        TimeOut = Timeout,
        NoUserLicense,
        UserNotAssignedLicense,
        NoLicenseLeft,
        InvalidNumberOfAssignedUsers,
        InvalidCustomerIdentifier,
        InvalidProductId,
        ProductIdentifierMissing,
        UnidentifiedAddonID,
        IdExchangeIdUnidentified,
        InvalidStructure,
        InvalidData,
        DataUnavailable,
        InvalidTimeData,
        TimeInvalid,
        DbInvalid,
        Expired,
        LicenseExpired,
        ExpiredOrWrongProduct,
        PerpetualCountback
    }
}
