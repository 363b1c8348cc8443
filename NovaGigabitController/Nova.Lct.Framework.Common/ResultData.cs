namespace Nova.Lct.Framework.Common
{
    /// <summary>
    /// The outcome of a worker job.
    /// </summary>
    public class ResultData
    {
        public ReplyPackageResult ReplyPackageResult { get; set; }
        public string ResultMsg { get; set; }
    }
}
