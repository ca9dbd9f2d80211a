using System.Collections.Generic;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    /// <summary>
    /// Request Screen Text set
    /// If this delegate is set, any screen that shows text, should call this delegate to request (and set) the value of translated text.
    /// If this delegate is not set, any screen that shows text, should use the default text that is hard-coded in the Framework.
    /// </summary>
    /// <param name="phrases">A collection of translated phrases to be updated with the translation</param>
    public delegate void RequestScreenText(Dictionary<ScreenPhrases, string> phrases);
}
