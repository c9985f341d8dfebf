/*
 * Immutable value holding a grid's row count (Height), column count (Width) and title, carried by
 * grid open and change commands and events.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

public struct GridInfo : ITransferObject
{
    public int Height { get; }
    public int Width { get; }
    public string Title { get; }

    public GridInfo(int height, int width, string title)
    {
        Height = height;
        Width = width;
        Title = title;
    }
}
