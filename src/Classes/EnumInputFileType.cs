namespace RedUtility.Classes
{
    /// <summary>
    /// The report format, decided by the root element of the input file.
    /// </summary>
    internal enum EnumInputFileType
    {
        None,
        FxCop,
        WACA
    }
}
