using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// The interface for the real time data model.
    /// </summary>
    public interface IRealTimeModel : IAppLayerModelBase, IDisposable
    {
        #region Events
        /// <summary>
        /// Occurs when live data is updated.
        /// </summary>
        event EventHandler<LiveDataListEventArgs> _liveDataUpdateEvent;

        /// <summary>
        /// Occurs when a new live data list is received.
        /// </summary>
        event EventHandler<LiveDataListEventArgs> _newLiveDataListEvent;

        /// <summary>
        /// Occurs when the replay of saved data has completed.
        /// </summary>
        event EventHandler<EventArgs> _savedDataReplayCompleteEvent;

        /// <summary>
        /// Occurs when saved data is updated.
        /// </summary>
        event EventHandler<LiveDataListEventArgs> _savedDataUpdateEvent;

        /// <summary>
        /// Occurs when a live data item trigger fires.
        /// </summary>
        event EventHandler<LiveDataItemEventArgs> ItemTriggeredEvent;

        /// <summary>
        /// Occurs when the available ECUs are received.
        /// </summary>
        event EventHandler<AvailableECUsEventArgs> AppLayerAvailableECUsEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether this instance is at the end of the replay.
        /// </summary>
        /// <value><c>true</c> if this instance is at replay end; otherwise, <c>false</c>.</value>
        bool AtReplayEnd { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is at the start of the replay.
        /// </summary>
        /// <value><c>true</c> if this instance is at replay start; otherwise, <c>false</c>.</value>
        bool AtReplayStart { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can add a live item to the selected items list.
        /// </summary>
        /// <value><c>true</c> if this instance can add live items; otherwise, <c>false</c>.</value>
        bool CanAddItems { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can add manual items to the live items list.
        /// </summary>
        /// <value><c>true</c> if this instance can add manual items; otherwise, <c>false</c>.</value>
        bool CanAddManualItems { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can close a file.
        /// </summary>
        /// <value><c>true</c> if this instance can close a file; otherwise, <c>false</c>.</value>
        bool CanCloseFile { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can delete a file.
        /// </summary>
        /// <value><c>true</c> if this instance can delete a file; otherwise, <c>false</c>.</value>
        bool CanDeleteFile { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can speed up.
        /// </summary>
        /// <value><c>true</c> if this instance can speed up; otherwise, <c>false</c>.</value>
        bool CanFastForward { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can open a file.
        /// </summary>
        /// <value><c>true</c> if this instance can open a file; otherwise, <c>false</c>.</value>
        bool CanOpenFile { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can pause the live data session.
        /// </summary>
        /// <value><c>true</c> if this instance can pause live data; otherwise, <c>false</c>.</value>
        bool CanPauseLiveData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can pause a replay.
        /// </summary>
        /// <value><c>true</c> if this instance can pause a replay; otherwise, <c>false</c>.</value>
        bool CanPauseReplay { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can remove items from the selected items list.
        /// </summary>
        /// <value><c>true</c> if this instance can remove items; otherwise, <c>false</c>.</value>
        bool CanRemoveItems { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can remove manual items from the live items list.
        /// </summary>
        /// <value><c>true</c> if this instance can remove manual items; otherwise, <c>false</c>.</value>
        bool CanRemoveManualItems { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can save live data.
        /// </summary>
        /// <value><c>true</c> if this instance can save live data; otherwise, <c>false</c>.</value>
        bool CanSaveLiveData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can start the live data session.
        /// </summary>
        /// <value><c>true</c> if this instance can start live data; otherwise, <c>false</c>.</value>
        bool CanStartLiveData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can start a replay.
        /// </summary>
        /// <value><c>true</c> if this instance can start a replay; otherwise, <c>false</c>.</value>
        bool CanStartReplay { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can stop the live data session.
        /// </summary>
        /// <value><c>true</c> if this instance can stop live data; otherwise, <c>false</c>.</value>
        bool CanStopLiveData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can stop a replay.
        /// </summary>
        /// <value><c>true</c> if this instance can stop a replay; otherwise, <c>false</c>.</value>
        bool CanStopReplay { get; }

        /// <summary>
        /// Gets type of the live item selection method.
        /// </summary>
        LiveItemSelectionType LiveItemSelectionMode { get; }

        /// <summary>
        /// Gets a list of the live items available from the selected ECU(s).
        /// </summary>
        List<LiveDataItem> AvailableDataItems { get; }

        /// <summary>
        /// Gets a list of the live item groups.
        /// </summary>
        List<LiveItemGroup> Groups { get; }

        /// <summary>
        /// Gets a list of the replay data.
        /// </summary>
        List<LiveDataItem> ReplayDataItems { get; }

        /// <summary>
        /// Gets or sets a value indicating the current replay speed.
        /// </summary>
        ReplaySpeed ReplayRate { get; set; }

        /// <summary>
        /// Gets a list of all requested <c>LiveDataItem</c>s.
        /// </summary>
        List<LiveDataItem> RequestedDataItems { get; }
        
        /// <summary>
        /// Gets a list of the saved live data items.
        /// </summary>
        List<SavedDataFile> SavedData { get; }

        /// <summary>
        /// Gets a value indicating the current state of the Real Time Data model.
        /// </summary>
        RealTimeModelState State { get; }

        /// <summary>
        /// Gets or sets a value indicating whether a live data session should store the requested data.
        /// </summary>
        bool StoreData { get; set; }

        /// <summary>
        /// Gets a value indicating how many live data packets are currently recorded in a live data session
        /// </summary>
        int StoredSampleCount { get; }

        /// <summary>
        /// True once an ECU has been chosen; gates live item work.
        /// </summary>
        bool IsECUSelected { get; }
        /// <summary>
        /// Manufacturer of the current selection.
        /// </summary>
        Manufacturer SelectedManufacturer { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Closes the currently opened replay file.
        /// </summary>
        void CloseFile();

        /// <summary>
        /// Allows the user to delete a saved file.
        /// </summary>
        /// <param name="file">The file to delete.</param>
        void DeleteFile(SavedDataFile file);

        /// <summary>
        /// Adds the specified items at the beginning of the request list, or somewhere optimal.
        /// </summary>
        /// <param name="dataItems">The live data item list.</param>
        List<LiveDataItem> AddRequestItems(List<LiveDataItem> dataItems);

        /// <summary>
        /// Speed up the current replay.
        /// </summary>
        void FastForward();

        /// <summary>
        /// Opens the specified replay file.
        /// </summary>
        /// <param name="file">The file to open.</param>
        /// <returns><c>true</c> if the file was opened; otherwise, false.</returns>
        bool OpenFile(SavedDataFile file);

        /// <summary>
        /// Pauses the live data session.
        /// </summary>
        void PauseLiveDataSession();
        
        /// <summary>
        /// Pauses the replay.
        /// </summary>
        void PauseReplay();

        /// <summary>
        /// Reads a set of live items.
        /// </summary>
        /// <param name="dataItems">A list of <c>LiveDataItem</c> objects.</param>
        Error ReadLiveItems(List<LiveDataItem> dataItems);

        /// <summary>
        /// Removes all the live data requests.
        /// </summary>
        void RemoveAllRequestItems();

        /// <summary>
        /// Removes a set of items from the currently requested list.
        /// </summary>
        /// <param name="dataItems">The live data items to remove.</param>
        List<LiveDataItem> RemoveRequestItems(List<LiveDataItem> dataItems);

        /// <summary>
        /// Saves the live data session into the <c>Saved Data</c> folder
        /// </summary>
        /// <param name="sessionTitle">The title of the saved session</param>
        /// <returns><c>true</c> if the session was saved successfully; otherwise, <c>false</c>.</returns>
        bool SaveLiveDataSession(string sessionTitle);

        /// <summary>
        /// If the selection type is <c>GroupSelect</c>, insert the given <c>LiveItemGroup</c> to the end of the list.
        /// </summary>
        /// <param name="group">The contiguous <c>LiveItemGroup</c> to select.</param>
        void SelectGroup(LiveItemGroup group);

        /// <summary>
        /// Starts the live data session.
        /// </summary>
        Error StartLiveDataSession();

        /// <summary>
        /// Starts the replay.
        /// </summary>
        /// <param name="speed">The <see cref="ReplaySpeed"/>.</param>
        void StartReplay(ReplaySpeed speed);

        /// <summary>
        /// Stops the live data session.
        /// </summary>
        void StopLiveDataSession();

        /// <summary>
        /// Stops the replay.
        /// </summary>
        void StopReplay();

        /// <summary>
        /// If the selection is <c>GroupSelect</c>, delete the given <c>LiveItemGroup</c> from the  requested list.
        /// </summary>
        /// <param name="group">The contiguous <c>LiveItemGroup</c> to unselect.</param>
        void UnselectGroup(LiveItemGroup group);

        /// <summary>
        /// Gets the trigger on the specified live data item
        /// </summary>
        /// <param name="item">the specified live data item</param>
        Trigger GetTrigger(LiveDataItem item);

        /// <summary>
        /// Adds a trigger to the specified live data item
        /// </summary>
        /// <param name="item">specified live data item</param>
        /// <param name="trigger">trigger to add to the live data item</param>
        void AddTrigger(LiveDataItem item, Trigger trigger);

        /// <summary>
        /// Removes the trigger for the specified live data item
        /// </summary>
        /// <param name="item">specified live data item</param>
        void RemoveTrigger(LiveDataItem item);

        /// <summary>
        /// Takes an int ECU index or id, not a mnemonic or GUID like most of this API.
        /// </summary>
        void UpdateSelectedECUsLiveItems(int ecu);

        /// <summary>
        /// Builds an item for ManuallyCreatedItems selection mode from a request value and an item
        /// number.
        /// </summary>
        LiveDataItem CreateManualLiveDataItem(int requestValue, int liveItemNumber);
        /// <summary>
        /// The XML form of the live data session; OpenXmlData reads it back, so the two formats
        /// must match.
        /// </summary>
        XElement SerializeLiveDataAsXml();
        /// <summary>
        /// Returns false when the element could not be loaded.
        /// </summary>
        bool OpenXmlData(XElement element);
        #endregion
    }
}
