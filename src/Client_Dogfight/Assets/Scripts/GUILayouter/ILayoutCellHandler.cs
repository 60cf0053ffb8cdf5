public interface ILayoutCellHandler
{
    void RepositionForCell(LayoutCellInfo info);
}
