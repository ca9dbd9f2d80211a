namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// A test a control unit runs on itself on request, with the request that starts it.
    /// </summary>
    public class SelfTestItem : TestItem
    {
    }
}
