/*
 * Reply outcomes of a request: ok is 0, errors count up from 1, and invalid is 0xFF.
 */
using System;

namespace BRARARIO.MarsProxy.Mode
{
    /// <summary>

    /// 应答结果

    /// </summary>

    [Serializable]
    public enum AckResults
    {
        ok = 0,
        timeout = 1,
        requestCrcErr = 2,
        replyCrcErr = 3,
        unknownCmd = 4,
        invalid = 0xFF,
    }
}
