namespace Brinetra.ThreeG.DataTypes.Legislation
{
    /// <summary>
    /// Values combine bits: Portal 1, Flash 2, Security 4, e.g. 3 = 1 + 2.
    /// </summary>
    public enum EntitlementType
    {
        None = 0,
        PortalAccessOnly = 1,
        Flash = 2,
        PortalAndFlash = 3,
        Security = 4,
        PortalAndSecurity = 5,
        FlashAndSecurity = 6,
        PortalFlashAndSecurity = 7,
        // Names the callers use: new values first, then names for values above.
        UNKNOWN = -1
    }
}
