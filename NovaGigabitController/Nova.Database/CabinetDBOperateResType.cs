namespace Nova.Database
{
    /// <summary>
    /// Result of a read from a cabinet calibration database.
    /// </summary>
    public enum CabinetDBOperateResType
    {
        CABINET_SUCCESS,
        CABINET_INVALID_PARAMETER,
        CABINET_READSCREENINFO_FAIL,
        CABINET_CONNECTDB_FAIL,
        CABINET_READ_COEFDATAMISS,
        CABINET_READ_COEFDATAERROR,
    }
}
