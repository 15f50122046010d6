/*
 * Connection states; IDLE is zero, so a default-initialized status reads as IDLE.
 */
namespace TELRELIN.NetworkTasks
{
    public enum ConnectStatus
    {
        IDLE,
        Connecting,
        Connected,
        FailedConnect,
        DisConnected,
    }
}
