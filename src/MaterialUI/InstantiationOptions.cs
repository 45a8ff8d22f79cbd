/*
 * Fourteen option names with None first. Values are sequential (0–13), not bit flags, so they
 * cannot be combined.
 */
namespace MaterialUI
{
    public enum InstantiationOptions
    {
        None,
        Label,
        Icon,
        Raised,
        Mini,
        HasContent,
        HasDropdown,
        HasInputField,
        Discrete,
        Light,
        Vertical,
        Fitted,
        HasLayoutHorizontal,
        HasLayoutVertical
    }
}
