namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    /// <summary>
    /// Represents a server command App Jump to Menu Id
    /// </summary>
    public class MenuJumpItem
    {
        public int AppId { get; private set; }
        public int EndPoint { get; private set; }

        /// <summary>
        /// Carries an application id and the menu end point to jump to.
        /// </summary>
        public MenuJumpItem(int p_AppId, int p_EndPoint)
        {
            AppId = p_AppId;
            EndPoint = p_EndPoint;
        }
    }
}
