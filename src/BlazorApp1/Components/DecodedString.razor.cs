/*
 * Shows Value as plain text inside a span; AddContent encodes it as text rather than markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorApp1.Components
{
	public class DecodedString : ComponentBase
	{
		[Parameter]
		public string Value { get; set; } = "";

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "span");
			// pre-wrap keeps the string's line breaks and runs of spaces while still wrapping long
			// lines.
			builder.AddAttribute(1, "style", "white-space: pre-wrap;");
			builder.AddContent(2, Value);
			builder.CloseElement();
		}
	}
}
