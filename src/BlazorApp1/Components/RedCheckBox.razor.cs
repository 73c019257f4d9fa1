/*
 * Draws a small red-bordered square that is filled when Value is true and raises Clicked on click;
 * it never changes Value itself, so the parent must flip it and re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorApp1.Components
{
	public class RedCheckBox : ComponentBase
	{
		public enum Styles
		{
			DarkTheme
		}

		[Parameter]
		public Styles Style { get; set; }

		[Parameter]
		public bool Value { get; set; }

		[Parameter]
		public EventCallback Clicked { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			// The enum name becomes a CSS class, e.g. Style DarkTheme with Value true gives
			// "RedCheckBox DarkTheme Checked".
			builder.AddAttribute(1, "class", "RedCheckBox " + Style + (Value ? " Checked" : ""));
			builder.AddAttribute(2, "style", "width:14px; height:14px; cursor:pointer; border:2px solid #a00; background:" + (Value ? "#a00;" : "transparent;"));
			builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Clicked.InvokeAsync()));
			builder.CloseElement();
		}
	}
}
