/*
 * Displays a move as a title line followed by its detail text, both rendered as plain text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorApp1.Components
{
	public class SimpleMoveViewer : ComponentBase
	{
		[Parameter]
		public string Title { get; set; } = "";

		[Parameter]
		public string Detail { get; set; } = "";

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Two sibling divs are emitted with no wrapper, so the parent's layout decides how
			// they sit.
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "MoveTitle");
			builder.AddContent(2, Title);
			builder.CloseElement();
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "MoveDetail");
			builder.AddContent(5, Detail);
			builder.CloseElement();
		}
	}
}
