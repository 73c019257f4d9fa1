/*
 * Wraps ChildContent in a span whose title attribute holds Text, relying on the browser's native
 * hover tooltip.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorApp1.Components
{
	public class Tooltip : ComponentBase
	{
		[Parameter]
		public string Text { get; set; } = "";

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "span");
			builder.AddAttribute(1, "title", Text);
			builder.AddContent(2, ChildContent);
			builder.CloseElement();
		}
	}
}
