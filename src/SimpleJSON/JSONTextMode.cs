/*
 * Lists two text layout modes for SimpleJSON output, compact or indented.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
