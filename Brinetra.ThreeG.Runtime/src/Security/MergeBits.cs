// Stand-in for the product's missing Brinetra.ThreeG.Security steganography types: the bit modes
// that callers pass to SecurityUtilities.ExtractDBPassword (which decodes nothing here).
namespace Brinetra.ThreeG.Security.Steganography
{
    public enum MergeBits
    {
        Low,
        TwoBits
    }
}
