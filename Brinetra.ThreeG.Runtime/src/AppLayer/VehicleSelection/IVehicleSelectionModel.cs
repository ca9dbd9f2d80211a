/*
 * Declares the vehicle-selection contract. It covers moving through a menu of MenuItem3G entries,
 * with up, down and reset checks and a history of item stacks, and tracking whether an ECU is
 * selected. It also exposes cable and connector lists whose updates are raised as events, language
 * set-up requests and a KTypNr search. Most operations report failure through a returned Error.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Feedback;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;


namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// Internal, so only this assembly sees it; the public interface below does not use it.
    /// </summary>
    internal enum MenuType
    {
        OmiScan,
        Database
    }

    public interface IVehicleSelectionModel : IAppLayerModelBase, IDisposable
    {
        event EventHandler<EventArgs> EcuDeselected;
        event EventHandler<EventArgs> EcuSelected;

        event EventHandler<EventArgs> _menuStateChanged;
        event EventHandler<EventArgs> CablesUpdated;
        event EventHandler<EventArgs> ConnectorLocationsUpdated;

        // Start-up and language requests
        event EventHandler<FeedbackEventLanguageConfig> _requestLanguageConfiguration;
        event EventHandler<FeedbackEventLanguageConfig> _startLanguageConfiguration;

        List<ConnectorLocationItem> ConnectorLocationItemList { get; }
        List<CableItem> CableItemList { get; }
        List<Stack<MenuItem3G>> HistoryList { get; } 
        bool AutoSelectSingleManufacturer { get; set; }
        bool AutoSelectSingleMenuItems { get; set; }
        bool AutoStopCommsOnECUDeselected { get; set; }
        bool CanGoDown { get; }
        bool CanGoUp { get; }
        bool CanResetMenu { get; }
        bool IsECUSelected { get; }
        bool IncludeEcuNameInMenuPath { get; set; }
        bool CableDataRequired { get; set; }
        bool ConnectorDataRequired { get; set; }
        void EnableStartLanguageConfiguration();
        string MenuPath { get; }

        List<MenuItem3G> MenuSelections { get; }
        List<MenuItem3G> MenuItems { get; }

        Error AutoSelectMenu(List<string> selectionMnemonics);
        Error CleanUpSystemResources();
        Error CloseDownAllComms();
        Error Initialise();
        Error MenuItemSelected(MenuItem3G menuItem);
        /// <summary>
        /// Takes a whole stack, the same type as each HistoryList entry.
        /// </summary>
        Error MenuItemSelected(Stack<MenuItem3G> menuItems);
        Error MenuReset();
        Error SetSelectedSystemDetails(Guid ecuId);
        /// <summary>
        /// Selects by ECU Guid; unlike SetSelectedSystemDetails it returns no Error.
        /// </summary>
        void SetSelectionFromHealthCheck(Guid ecuId);

        // Language request change
        Error RequestLanguage();
        Error RequestLanguageChange();
        Error StartLanguage();
        Error SearchKTypNr(string kTypNr);



    }
}
