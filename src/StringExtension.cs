/// <summary>
/// Returns the last tail_length characters, or the whole string when it is not longer than that;
/// for example "abcdef".GetLast(2) gives "ef".
/// </summary>
public static class StringExtension
{
    public static string GetLast(this string source, int tail_length)
    {
        if (tail_length >= source.Length)
            return source;
        return source.Substring(source.Length - tail_length);
    }
}
