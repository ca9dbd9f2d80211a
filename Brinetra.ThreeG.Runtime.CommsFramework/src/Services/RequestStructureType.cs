namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// How a service lays out a request given as text (Service.DecodeRequestStructure); the
    /// services of this tree name no layout of their own.
    /// </summary>
    public enum RequestStructureType
    {
    }
}
