namespace iExec
{
    /// <summary>
    /// Kind of file a search looks at. No line of the project names a value, so it has none;
    /// a new grepConf holds the default, 0.
    /// </summary>
    public enum fTYPE
    {
    }
}
