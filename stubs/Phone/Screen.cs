// Part of the phone stand-in: what the screen shows, as text, since nothing here draws.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Phone
{
    static class Screen
    {
        public static string Print(Page page, IEnumerable<string> toasts)
        {
            var text = new StringBuilder();
            if (page != null)
            {
                text.AppendLine("== " + (page.Title ?? page.GetType().Name) + " ==");
                Walk(page, text, "");
            }
            foreach (var toast in toasts)
                text.AppendLine("[toast] " + toast);
            return text.ToString();
        }

        static void Walk(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    text.AppendLine(indent + label.Text);
                    return;
                case SearchBar search:
                    text.AppendLine(indent + "[search: " + (search.Text ?? search.Placeholder) + "]");
                    return;
                case Entry entry:
                    text.AppendLine(indent + "[entry: " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text ?? entry.Placeholder) + "]");
                    return;
                case Button button:
                    text.AppendLine(indent + "[" + button.Text + "]");
                    return;
                case ListView list:
                    var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (var i = 0; i < ((IList)rows).Count; i++)
                    {
                        var row = new StringBuilder();
                        switch (rows[i])
                        {
                            case TextCell cell:
                                row.AppendLine(cell.Text);
                                break;
                            case ViewCell cell:
                                Walk(cell.View, row, "");
                                break;
                        }
                        text.AppendLine(indent + "- " + string.Join(" | ", row.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)));
                    }
                    if (list.Footer is View footer)
                        Walk(footer, text, indent);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, text, indent);
        }
    }
}
