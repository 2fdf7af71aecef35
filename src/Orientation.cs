/// <summary>
/// Screen layout states; Undefined is listed first, so it is the default value of an unset field.
/// </summary>
public enum Orientation {
    Undefined,
    Portrait,
    Landscape
}
