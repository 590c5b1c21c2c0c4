// Stand-in for gong-wpf-dragdrop (not served here): only the attached properties that
// ZenraTor's PolyDataGrid sets. They hold their values; no drag and drop is performed.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop;

public static class DragDrop
{
    public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
        "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));

    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
        "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));

    public static readonly DependencyProperty UseDefaultDragAdornerProperty = DependencyProperty.RegisterAttached(
        "UseDefaultDragAdorner", typeof(bool), typeof(DragDrop), new PropertyMetadata(false));

    public static readonly DependencyProperty DragAdornerTranslationProperty = DependencyProperty.RegisterAttached(
        "DragAdornerTranslation", typeof(Point), typeof(DragDrop), new PropertyMetadata(default(Point)));
}
