namespace SharpSetup.Base
{
    /// <summary>
    /// What a progress report tells.
    /// </summary>
    public enum ProgressType
    {
        Start,
        Progress,
        End
    }
}
