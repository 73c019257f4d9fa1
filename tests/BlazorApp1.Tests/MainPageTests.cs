/*
 * Drives MainPage through the menu and the sheets as a user would, and checks both the markup and
 * the store behind it. Each test seeds factions and characters with the base helpers before
 * rendering, since the page reads the store as it renders. Saves are checked through the JSON of
 * the last localStorage write.
 */
using Bunit;
using BlazorApp1.Pages;
using System.Text.Json;
using USCharacterSupport;
using Xunit;

namespace BlazorApp1.Tests
{
	public class MainPageTests : AppTestContext
	{
		[Fact]
		public void PickingACircleListsItsFactionsAndShowsTheOneWithMembers()
		{
			AddFaction("Vampiros", Circles.Night);
			Faction withMembers = AddFaction("Hombres lobo", Circles.Night);
			AddCharacter("Ana", withMembers);
			AddFaction("Policía", Circles.Power);
			var page = Render<MainPage>();

			// Vampiros comes first in the circle, but the test expects the faction with a member,
			// Hombres lobo, to become current.
			page.FindAll(".MenuTopRowItem").Single(x => x.TextContent == "N").Click();

			Assert.Equal("N", page.Find(".MenuTopRowItemSelected").TextContent);
			Assert.Equal(new[] { "Vampiros", "Hombres lobo" }, page.FindAll(".FactionContainer .MenuFactionHeader").Select(x => x.TextContent.Trim()));
			Assert.Same(withMembers, DB.CurrentFaction);
			Assert.Contains("Hombres lobo", page.Find(".MainTittle").TextContent);
		}

		[Fact]
		public void CreatingAndRenamingAFactionShowsTheNewNameInTheMenu()
		{
			var page = Render<MainPage>();
			page.FindAll(".MenuTopRowItem").Single(x => x.TextContent == "P").Click();
			// This click must create the faction: the test later expects exactly one, in the Power
			// circle.
			page.Find(".MenuFactionHeader[style]").Click();

			EditLabel(page, ".MainTittle", "Los Vigilantes");

			Assert.Equal(Circles.Power, DB.AllFactions.Single().Circle);
			Assert.Equal("Los Vigilantes", DB.AllFactions.Single().Name);
			// The new name has to reach the menu as well as the store.
			Assert.Contains("Los Vigilantes", page.Find(".FactionContainer .MenuFactionHeader").TextContent);
		}

		[Fact]
		public void FactionSheetKeepsStatusBoxesStrengthAndSizeAfterAnotherSheet()
		{
			Faction faction = AddFaction("Los Vigilantes", Circles.Mortalis);
			AddFaction("Otros", Circles.Mortalis);
			var page = Render<MainPage>();
			page.FindAll(".FactionContainer .MenuFactionHeader")[0].Click();

			// The test expects two clicks on the circle icon to leave the status at Decaying.
			page.Find("img[src*=CircleIcon]").ParentElement.Click();
			page.Find("img[src*=CircleIcon]").ParentElement.Click();
			// Clicks on boxes 0, 1, 0 and 3 untick box 0 again, leaving boxes 1 and 3 ticked: two
			// in all, read back as StrengthTemp 1 and SizeTemp 1.
			page.FindAll(".RedCheckBox")[0].Click();
			page.FindAll(".RedCheckBox")[1].Click();
			page.FindAll(".RedCheckBox")[0].Click();
			page.FindAll(".RedCheckBox")[3].Click();
			EditInt(page, 0, 3);
			EditInt(page, 1, 2);
			// Opening the other faction and coming back shows the values were stored in the
			// faction, not just kept by the sheet.
			page.FindAll(".FactionContainer .MenuFactionHeader")[1].Click();
			page.FindAll(".FactionContainer .MenuFactionHeader")[0].Click();

			Assert.Equal(FactionStatuses.Decaying, faction.Status);
			Assert.Equal(1, faction.StrengthTemp);
			Assert.Equal(1, faction.SizeTemp);
			Assert.Equal(2, page.FindAll(".RedCheckBox.Checked").Count);
			Assert.Equal((3, 2), (faction.Strength, faction.Size));
			Assert.Equal("3", page.FindAll("input.SimpleImput")[0].GetAttribute("value"));
			Assert.Equal("2", page.FindAll("input.SimpleImput")[1].GetAttribute("value"));
		}

		[Fact]
		public void AddingAndRemovingAMinion()
		{
			Faction faction = AddFaction("Los Vigilantes", Circles.Mortalis);
			var page = Render<MainPage>();
			page.Find(".FactionContainer .MenuFactionHeader").Click();

			page.Find(".AddMinionButton div").Click();
			page.Find(".AddMinionButton div").Click();
			// Each click on the add button adds one minion, each with its own delete button.
			Assert.Equal(2, page.FindAll(".MinionDeletebutton").Count);

			page.FindAll(".MinionDeletebutton")[0].Click();
			Assert.Single(faction.Minions);
			Assert.Single(page.FindAll(".MinionDeletebutton"));
		}

		[Fact]
		public void CreatingACharacterAndEditingItsNameShowsItInTheMenuAndSavesIt()
		{
			Faction faction = AddFaction("Los Vigilantes", Circles.Mortalis);
			var page = Render<MainPage>();

			// The image in the faction header creates a character in that faction.
			page.Find(".FactionContainer .MenuFactionHeader img").Click();
			EditLabel(page, ".MainTittle", "Ana");

			Character ana = DB.AllCharacters.Single();
			Assert.Equal((faction.ID, "Ana"), (ana.FactionID, ana.Name));
			Assert.Equal("Ana", page.Find(".MenuCharacterItem").TextContent);
			// Renaming must trigger a save whose JSON holds the new name.
			Assert.Contains("\"Name\":\"Ana\"", LastSavedJson());
		}

		[Fact]
		public void DebtsToCollectAndToPayAreChosenRaisedLoweredAndRemoved()
		{
			Faction faction = AddFaction("Los Vigilantes", Circles.Mortalis);
			Character ana = AddCharacter("Ana", faction);
			Character bruno = AddCharacter("Bruno", faction);
			var page = Render<MainPage>();
			page.FindAll(".MenuCharacterItem")[1].Click();

			page.FindAll("img.plusbutton")[0].Click();
			page.FindAll("img.plusbutton")[1].Click();
			// Both new debts show ? for their unset character until one is picked.
			Assert.Equal(new[] { "?", "?" }, page.FindAll(".DebtItem > div > div > .NameButton").Select(x => x.TextContent));
			for (int i = 0; i < 2; i++)
			{
				page.FindAll(".DebtItem > div > div > .NameButton")[i].Click();
				page.FindAll(".DebtItem")[i].QuerySelectorAll(".CharacterSelection .NameButton").Single(x => x.TextContent == "Ana").Click();
			}
			// The test expects two clicks on the first amount to leave the kept debt at 2.
			page.FindAll(".DebtItem [role=button]")[0].Click();
			page.FindAll(".DebtItem [role=button]")[0].Click();
			page.FindAll(".DebtItem img[src*=CloseWhite]")[0].Click();
			page.FindAll(".DebtItem img[src*=CloseWhite]")[1].Click();

			// Exactly one debt must survive, Ana paying Bruno 2, and the last save must hold just
			// that one.
			Debt kept = DB.AllDebts.Single();
			Assert.Equal((ana.ID, bruno.ID, 2), (kept.PayingID, kept.ReceivingID, kept.Amount));
			Assert.Equal("Ana", page.Find(".DebtItem .NameButton").TextContent);
			Assert.Equal("2", page.Find(".DebtItem [role=button]").TextContent);
			Assert.Single(JsonSerializer.Deserialize<FullDataPack>(LastSavedJson()).Debts);
		}

		[Fact]
		public void DeletingACharacterShowsAnotherOfItsFactionAndSavesTheDeletion()
		{
			Faction faction = AddFaction("Los Vigilantes", Circles.Mortalis);
			AddCharacter("Ana", faction);
			AddCharacter("Bruno", faction);
			var page = Render<MainPage>();
			page.FindAll(".MenuCharacterItem")[0].Click();

			// Deleting the shown character must switch to another of its faction, here Bruno.
			page.Find(".DeleteCharacterButton").Click();

			Assert.Equal("Bruno", DB.AllCharacters.Single().Name);
			Assert.Equal("Bruno", page.Find(".MenuCharacterItem").TextContent);
			Assert.Contains("Bruno", page.Find(".MainTittle").TextContent);

			// Deleting the last one leaves no current character, so the page shows the faction
			// sheet instead.
			page.Find(".DeleteCharacterButton").Click();

			Assert.Empty(page.FindAll(".MenuCharacterItem"));
			Assert.Null(DB.CurrentCharacter);
			Assert.Contains("Los Vigilantes", page.Find(".MainTittle").TextContent);
			Assert.Empty(JsonSerializer.Deserialize<FullDataPack>(LastSavedJson()).Characters);
		}
	}
}
