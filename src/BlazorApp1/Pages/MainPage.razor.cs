/*
 * Lays out the menu beside one sheet and switches between the faction, character, rumour and
 * faction-turn sheets. Menu callbacks change CurrentSheet or DB.CurrentFaction. Each callback is
 * created with this component as receiver, so handling it re-renders the page. ForceUpdate goes to
 * the menu and to the sheets; it raises MenuVersion, so the next render builds a fresh menu.
 */
using BlazorApp1.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using USCharacterSupport;

namespace BlazorApp1.Pages
{
	public class MainPage : ComponentBase
	{
		[Inject]
		private iUSDB DB { get; set; }

		enum Sheets
		{
			Faction,
			Character,
			Rumours,
			FactionTurn
		}

		Sheets CurrentSheet = Sheets.Faction;

		//the menu takes only callbacks, which never count as changed: a new key makes it show new names
		int MenuVersion = 0;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex");
			builder.AddAttribute(2, "style", "gap:30px;");

			builder.OpenComponent<MenuViewer>(3);
			builder.SetKey(MenuVersion);
			builder.AddAttribute(4, "CharacterSelected", EventCallback.Factory.Create<Character>(this, CharacterSelected));
			builder.AddAttribute(5, "FactionSelected", EventCallback.Factory.Create<Faction>(this, FactionSelected));
			builder.AddAttribute(6, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdate));
			builder.AddAttribute(7, "ShowRumours", EventCallback.Factory.Create(this, () => CurrentSheet = Sheets.Rumours));
			builder.AddAttribute(8, "ShowFactionTurn", EventCallback.Factory.Create(this, () => CurrentSheet = Sheets.FactionTurn));
			builder.CloseComponent();

			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "flex-grow-1");
			if (CurrentSheet == Sheets.Rumours)
			{
				builder.OpenComponent<RumorViewer>(11);
				builder.CloseComponent();
			}
			else if (CurrentSheet == Sheets.FactionTurn)
			{
				builder.OpenComponent<FactionTurnViewer>(12);
				builder.AddAttribute(13, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdate));
				builder.CloseComponent();
			}
			else if (CurrentSheet == Sheets.Character && DB.CurrentCharacter != null)
			{
				builder.OpenComponent<CharacterViewer>(14);
				builder.AddAttribute(15, "Character", DB.CurrentCharacter);
				builder.AddAttribute(16, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdate));
				builder.CloseComponent();
			}
			else
			{
				builder.OpenComponent<FactionViewer>(17);
				builder.AddAttribute(18, "Faction", DB.CurrentFaction);
				builder.AddAttribute(19, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdate));
				builder.CloseComponent();
			}
			builder.CloseElement();

			builder.CloseElement();
		}

		/// <summary>
		/// Stores the faction as the current one first, so the faction sheet rendered next shows
		/// it.
		/// </summary>
		private void FactionSelected(Faction faction)
		{
			DB.CurrentFaction = faction;
			CurrentSheet = Sheets.Faction;
		}

		private void ForceUpdate()
		{
			MenuVersion++;
		}

		/// <summary>
		/// Only switches the sheet. The sheet then shows DB.CurrentCharacter as it stands at render
		/// time.
		/// </summary>
		private void CharacterSelected(Character character)
		{
			CurrentSheet = Sheets.Character;
		}
	}
}
