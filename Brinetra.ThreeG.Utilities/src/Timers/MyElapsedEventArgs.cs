/*
 * Handler signature taking a sender and ElapsedEventArgs3G event data.
 */
namespace Brinetra.ThreeG.Utilities.Timers
{
    public delegate void ElapsedEventHandler3G(object sender, ElapsedEventArgs3G e);

}
