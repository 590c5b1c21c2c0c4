/*
 * A titled, collapsible section whose body is whatever XAML places inside it, through the
 * ExpanderContent content property. The header text, body and expanded state are dependency
 * properties that the XAML can bind. The Expanded property stores a handler rather than raising an
 * event. Each time that value changes, the change callback moves the subscription on
 * TheExpander.Expanded from the old handler to the new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenraTor.WPF.Library.UserControls;

[ContentProperty("ExpanderContent")]
public partial class DataContainer : UserControl
{
    public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register(
    "HeaderText", typeof(string), typeof(DataContainer), new UIPropertyMetadata(null));

    public static readonly DependencyProperty ExpanderContentProperty = DependencyProperty.Register(
    "ExpanderContent", typeof(object), typeof(DataContainer));

    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
    "IsExpanded", typeof(bool), typeof(DataContainer));

    /// <summary>
    /// The default of null means no handler is attached until one is set. The callback below runs
    /// on every change, whether it comes from XAML, a binding or code.
    /// </summary>
    public static readonly DependencyProperty ExpandedProperty = DependencyProperty.Register(
    "Expanded", typeof(RoutedEventHandler), typeof(DataContainer),
    new PropertyMetadata(null, OnExpanderEventHandlerChanged));

    public DataContainer()
    {
        this.InitializeComponent();
    }

    public string HeaderText
    {
        get { return (string)GetValue(HeaderTextProperty); }
        set { SetValue(HeaderTextProperty, value); }
    }

    public object ExpanderContent
    {
        get { return GetValue(ExpanderContentProperty); }
        set { SetValue(ExpanderContentProperty, value); }
    }

    public bool IsExpanded
    {
        get { return (bool)GetValue(IsExpandedProperty); }
        set { SetValue(IsExpandedProperty, value); }
    }

    public RoutedEventHandler Expanded
    {
        get { return (RoutedEventHandler)GetValue(ExpandedProperty); }
        set { SetValue(ExpandedProperty, value); }
    }

    /// <summary>
    /// These static accessors read and write the same ExpandedProperty on any object. Only a
    /// DataContainer gets its handler subscribed by the callback.
    /// </summary>
    public static RoutedEventHandler GetEventHandler(DependencyObject obj)
    {
        return (RoutedEventHandler)obj.GetValue(ExpandedProperty);
    }

    public static void SetEventHandler(DependencyObject obj, RoutedEventHandler value)
    {
        obj.SetValue(ExpandedProperty, value);
    }

    private static void OnExpanderEventHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DataContainer dataContainer)
        {
            // Setting null adds nothing and only removes the previous handler, so clearing the
            // property detaches it from TheExpander.
            if (e.NewValue is RoutedEventHandler newRoutedEventHandler)
            {
                dataContainer.TheExpander.Expanded += newRoutedEventHandler;
            }

            if (e.OldValue is RoutedEventHandler oldRoutedEventHandler)
            {
                dataContainer.TheExpander.Expanded -= oldRoutedEventHandler;
            }
        }
    }
}
