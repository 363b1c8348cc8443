using System;
using System.Threading;

namespace Nova.Lct.Framework.Common
{
    /// <summary>
    /// A job run once on a worker thread; the job reports its outcome through _resultFunc.
    /// </summary>
    public abstract class BaseWorkThreadProcessor
    {
        /// <summary>
        /// Gets the processor and its outcome when the job ends.
        /// </summary>
        protected Action<BaseWorkThreadProcessor, ResultData> _resultFunc;

        /// <summary>
        /// The outcome of the job.
        /// </summary>
        protected ResultData _resultData;

        /// <summary>
        /// Runs the job on a background thread; resultFunc gets its outcome.
        /// </summary>
        public void Start(Action<BaseWorkThreadProcessor, ResultData> resultFunc)
        {
            _resultFunc = resultFunc;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The job.
        /// </summary>
        protected abstract void Run();
    }
}
