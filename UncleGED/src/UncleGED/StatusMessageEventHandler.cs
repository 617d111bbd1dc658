/*
 * Declares the delegate type for handlers that receive StatusMessageArgs.
 */
namespace UncleGED
{
    public delegate void StatusMessageEventHandler(object sender, StatusMessageArgs e);
}
