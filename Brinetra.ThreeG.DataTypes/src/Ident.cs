namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The identification a control unit reports of itself, as handed back by a ReadIdent service.
    /// </summary>
    public class Ident
    {
    }
}
