using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

/// <summary>
/// The content of the selected page with the page numbers under it; choosing a number reports its
/// index and the parent passes the new SelectedPageIndex back.
/// </summary>
public class PaginationPage : BaseComponent
{
    [Parameter] public int PageCount { get; set; }
    [Parameter] public int SelectedPageIndex { get; set; }
    [Parameter] public EventCallback<int> OnSelectedPageIndexChanged { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.AddContent(0, ChildContent);
        if (PageCount > 1)
        {
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "pagination row gap_1x " + Class);
            for (int pageIndex = 0; pageIndex < PageCount; pageIndex++)
            {
                var index = pageIndex;
                __builder.OpenElement(3, "button");
                __builder.AddAttribute(4, "class", "pagination__page" + CssHelper.If(index == SelectedPageIndex, " selected"));
                __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, () => OnSelectedPageIndexChanged.InvokeAsync(index)));
                __builder.AddContent(6, index + 1);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}

/// <summary>
/// The page numbers alone: a PaginationPage with no content.
/// </summary>
public class PaginationView : PaginationPage
{
}
