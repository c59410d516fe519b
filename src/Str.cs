/// <summary>
/// Texts with a value in them
/// </summary>
public static class Str {

    // The text with its placeholder {1} replaced by the value
    public static string New(string _value, string _text) {
        return _text.Replace("{1}", _value);
    }
}
