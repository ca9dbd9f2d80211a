using System.Collections.Generic;

namespace Brinetra.ThreeG.Utilities.Hub
{
    /// <summary>
    /// Base for objects that push single values to a Hub as their properties are set.
    /// </summary>
    public class HubData
    {
        /// <summary>
        /// Hub Data object definition. Passes the Data object to all registered objects
        /// </summary>
        protected IHubAccess hub;

        /// <summary>
        /// Reusable collection of the data items posted to the Hub
        /// </summary>
        private IDictionary<HubAccessId, object> hubData = new Dictionary<HubAccessId, object>();

        /// <summary>
        /// Enable setting of the Hub object.
        /// </summary>
        public IHubAccess Hub
        {
            get
            {
                return hub;
            }
            set
            {
                hub = value;
            }
        }

        /// <summary>
        /// Method to handle the internal sending of data to the Hub based on update / changed info
        /// </summary>
        /// <param name="Key">The HubAccessId being sent</param>
        /// <param name="value">The value being sent</param>
        protected void Post(HubAccessId Key, object value)
        {
            // Without a hub, posting does nothing.
            if (hub != null)
            {

                // One dictionary is reused for every post. Hub.SetData copies the entries into its
                // own dictionaries and does not keep this one.
                hubData.Clear();
                hubData.Add(Key, value);

                hub.SetData(hubData);
            }
        }

    }
}
