/*
 * Lists every rumor in the store as an editable text area under a title, with a button below that
 * adds a blank rumor. Each edit or addition is written back through StoreRumor.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;

namespace BlazorApp1.Components
{
	public class RumorViewer : ComponentBase
	{
		[Inject]
		private iUSDB DB { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "MainColumn");
			builder.AddMarkupContent(2, "<div class=\"MainTittle\">Rumores</div>");
			foreach (Rumor rumor in DB.Rumors)
			{
				builder.OpenElement(3, "div");
				builder.AddAttribute(4, "class", "Entry EntryBody");
				builder.OpenComponent<EditableTextArea>(5);
				builder.AddAttribute(6, "BindingValue", rumor.Text);
				// Sets the text on the rumor object held in DB.Rumors before saving, so the saved
				// lists already carry the edit.
				builder.AddAttribute(7, "BindingValueChanged", EventCallback.Factory.Create<string>(this, async (string value) => { rumor.Text = value; await DB.StoreRumor(rumor); }));
				builder.CloseComponent();
				builder.CloseElement();
			}
			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "AddRumorButton");
			builder.AddAttribute(10, "style", "cursor:pointer;");
			builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRumor));
			builder.AddContent(12, "Añadir rumor");
			builder.CloseElement();
			builder.CloseElement();
		}

		private async Task AddRumor()
		{
			// The new rumor is appended, so Last() is the one just added. The click callback then
			// re-renders this list with it.
			DB.Rumors.Add(new Rumor());
			await DB.StoreRumor(DB.Rumors.Last());
		}
	}
}
