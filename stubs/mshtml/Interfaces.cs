// Stand-in for the mshtml interop interfaces: only the members the HTML editor of 018 calls
// (textEditor, FieldPicker, LinkEditor). Compile level only: the editor runs on Windows, where the
// browser control hands in the real document.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        string designMode { get; set; }
        IHTMLElement body { get; }
        IHTMLSelectionObject selection { get; }
        bool execCommand(string cmdID, bool showUI, object value);
    }

    public interface IHTMLElement
    {
        string innerHTML { get; set; }
    }

    public interface IHTMLSelectionObject
    {
        IHTMLTxtRange createRange();
    }

    public interface IHTMLTxtRange
    {
        void pasteHTML(string html);
    }
}
