#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Parse;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Holds at most one threshold trigger per live item, keyed by the item's UID.
    /// </summary>
    public class TriggerManager
    {
        #region VARIABLES
        private Dictionary<Guid, Trigger> _triggers = new Dictionary<Guid, Trigger>();
        #endregion

        #region METHODS

        /// <summary>
        /// Adds or updates the trigger set on the item
        /// </summary>
        /// <param name="item">The item to add the trigger to</param>
        /// <param name="trigger">The trigger to add</param>
        /// <remarks>Any previous trigger stored against the item will be replaced</remarks>
        internal void AddTrigger(LiveDataItem item, Trigger trigger)
        {
            // remove any trigger that is associated with the item
            this.RemoveTrigger(item);

            // now add the item with its new trigger
            this._triggers.Add(item.UID, trigger);
        }

        /// <summary>
        /// gets the trigger associated with the provided item from the manager.  Null is returned if
        ///the item does not have a trigger
        /// </summary>
        /// <param name="item">The item to check for a trigger</param>
        /// <returns>Trigger</returns>
        internal Trigger GetTrigger(LiveDataItem item)
        {
            if (_triggers.ContainsKey(item.UID))
                return _triggers[item.UID];
            else
                return null;
        }

        internal void RemoveAllTriggers()
        {
            this._triggers.Clear();
        }

        internal void RemoveTrigger(LiveDataItem item)
        {
            // first find it's trigger
            if (GetTrigger(item) != null)
            {
                // if it has one then delete it
                this._triggers.Remove(item.UID);
            }
        }

        internal void RemoveTrigger(List<LiveDataItem> items)
        {
            // check that list is not empty
            if (items != null)
                foreach (LiveDataItem item in items)
                {
                    // will remove trigger if exists otherwise does nothing
                    this.RemoveTrigger(item);
                }

        }
        /// <summary>
        /// Only numeric items are tested; digital and string items never trigger.
        /// </summary>
        internal bool ItemHasTriggered(LiveDataItem item)
        {
            if (this._triggers.ContainsKey(item.UID) && !item.IsDigital && !item.IsString)
            {
                Trigger tr = this._triggers[item.UID];

                // get the item precision
                int precision = item.DecimalPlaces;
                // Both values are rounded to the item's displayed decimal places before comparing,
                // so EqualTo matches what the user sees. With 1 decimal place, 12.34 and 12.3 both
                // become 12.3 and count as equal.
                string precStr = "{0:F" + precision.ToString() + "}";

                // convert these to strings and back to floats to gain the full double float value.
                float cS = float.Parse(string.Format(precStr, item.ScaledValue));
                float tS = float.Parse(string.Format(precStr, tr.Value));
                
                switch (tr.Type)
                {
                    case TriggerType.EqualTo:
                        if (cS == tS)
                            return true;
                        break;
                    case TriggerType.GreaterThan:
                        if (cS > tS)
                            return true;
                        break;
                    case TriggerType.LessThan:
                        if (cS < tS)
                            return true;
                        break;
                }
            }
            // not a valid reading or does not exist
            return false;
        }
        #endregion
    }
}
