using System;

namespace Brinetra.ThreeG.Runtime.Portal.Common
{
    /// <summary>
    /// Header bar shared by portal views. The toolbar can be switched on or off but its state
    /// cannot be read back.
    /// </summary>
    public interface IHeaderControl
    {
        event EventHandler PrintButtonPressed;

        // To force the Wizard to exit back to Vehicle Selection / Database View
        event EventHandler ExitButtonPressed;

        string HeaderCaption { get; set; }

        bool ToolbarEnabled { set; }
    }
}
