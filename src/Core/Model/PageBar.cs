namespace Core.Model
{
    /// <summary>Position of a paged list; PageIndex is 0-based.</summary>
    public class PageBar
    {
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public int ItemsCount { get; set; }
        public int SelectedIndex { get; set; }
    }
}
