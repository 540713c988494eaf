// Stand-in for the document-management server's client library (text-shot content), working against a file store.
using System.Collections.Generic;

namespace DocuWare.Platform.ServerClient.Content
{
    public class DocumentContent { public List<PageContent> Pages { get; set; } = new List<PageContent>(); }
    public class PageContent { public List<RectangleBase> Items { get; set; } = new List<RectangleBase>(); }
    public class RectangleBase { }
    public class TextZone : RectangleBase { public List<Line> Ln { get; set; } = new List<Line>(); }
    public class Line { public List<object> Items { get; set; } = new List<object>(); }
    public class Word { public string Value { get; set; } }
    public class Space { }
}
