namespace TorsaRo.WPF.Library.Enums;

/// <summary>
/// End of a member a support sits at; SupportShape turns End supports by 180°.
/// </summary>
public enum PositionType
{
    Start,
    End
}
