namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// One item of the vehicle information a control unit reports (SAE J1979 mode $09 info types):
    /// the request that reads it and where it sits in the response.
    /// </summary>
    public class VInfoItem : DataItem
    {
    }
}
