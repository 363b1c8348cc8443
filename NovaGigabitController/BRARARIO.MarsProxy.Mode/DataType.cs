/*
 * Names three payload kinds, Data, File and Mem, numbered 0 to 2.
 */
namespace BRARARIO.MarsProxy.Mode
{
    public enum DataType
    {
        Data,
        File,
        Mem,
    }
}
