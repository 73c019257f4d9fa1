/*
 * Renders each character from the injected database as a clickable name, bolding the one that
 * matches SelectedCharacter, and reports clicks through CharacterSelected; the parent owns the
 * selection and passes it back in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;

namespace BlazorApp1.Components
{
	public class CharacterSelectionView : ComponentBase
	{
		public enum ViewStatuses
		{
			Minimiced,
			Maximiced
		}

		[Parameter]
		public ViewStatuses CurrentStatus { get; set; }

		[Parameter]
		public Character SelectedCharacter { get; set; }

		[Parameter]
		public EventCallback<Character> CharacterSelected { get; set; }

		[Inject]
		private iUSDB DB { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// When minimised nothing is emitted at all, not even the outer div.
			if (CurrentStatus == ViewStatuses.Minimiced)
				return;

			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "CharacterSelection d-flex flex-wrap gap-2");
			foreach (Character ch in DB.AllCharacters)
			{
				builder.OpenElement(2, "div");
				// The match is by reference, since Character does not override ==, so highlighting
				// works only when SelectedCharacter is the same instance held in DB.AllCharacters.
				builder.AddAttribute(3, "class", "NameButton" + (ch == SelectedCharacter ? " Selected" : ""));
				builder.AddAttribute(4, "style", "cursor:pointer;" + (ch == SelectedCharacter ? " font-weight:bold;" : ""));
				// Each iteration's ch is captured separately, so a click reports that button's
				// character.
				builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CharacterSelected.InvokeAsync(ch)));
				builder.AddContent(6, ch.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}
}
