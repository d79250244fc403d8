namespace cyveLix.Interface.View
{
    /// <summary>
    /// Base view.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Write-only; the view uses the value as its binding context.
        /// </summary>
        object Context { set; }
    }
}
