/*
 * Signature for handlers of events that pass their sender and a StatusMessageArgs.
 */
namespace UGed
{
    public delegate void StatusMessageEventHandler(object sender,
       StatusMessageArgs e);
}
