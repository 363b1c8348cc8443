/*
 * Three check outcomes; Success is 0, DataError 1 and HardwareTimeout 2.
 */
namespace BRARARIO.MarsProxy.Mode
{
    public enum CheckResult
    {
        Success = 0,
        DataError,
        HardwareTimeout
    }
}
