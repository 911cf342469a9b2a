using System;

/// <summary>
/// Lens colours as bit flags, so masks combine with | and are tested with &amp;.
/// </summary>
[Flags]
public enum MaskColors
{
    None = 0,
    Red = 1,
    Green = 2,
    Blue = 4
}
