/// <summary>
/// Values shared with the WebGL page's JavaScript.
/// </summary>
public static class WebGLJs
{
    /// <summary>
    /// The rotation in degrees assumed until the page reports one: upright portrait.
    /// </summary>
    public const string DEFAULT_ROTATION = "0";
}
