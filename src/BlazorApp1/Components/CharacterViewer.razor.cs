/*
 * Renders an editable character sheet for one Character by building the Blazor render tree by hand
 * instead of with markup. When parameters are set, it sends an HTTP GET for a profile image named
 * after the character and falls back to a default avatar if the answer is not 200. BuildRenderTree
 * wraps two columns in an EditForm. Each editable field goes through AddEditor, which passes the
 * current value, a setter lambda and ForceUpdateAction. ForceUpdateAction stores the character
 * through DB and then notifies the parent. Debts are added to DB.AllDebts and stored, and deleting
 * a character moves DB's current selection to another character.
 */
using USCharacterSupport;
using System.Text.Encodings.Web;
using System.Net;
using System.Net.Http;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorApp1.Components
{
	public class CharacterViewer : ComponentBase
	{
		[Parameter]
		public Character Character { get; set; } = new Character();

		[Inject]
		private HttpClient Http { get; set; }

		[Inject]
		iUSDB DB { get; set; }

		/// <summary>
		/// Stays empty until OnParametersSetAsync sets it, so the first render shows an img with an
		/// empty src.
		/// </summary>
		string imgSrc = "";

		enum components
		{
			nombre,
			tipo,
			motivación,
			tick,
			objetivoFinal,
			actualmente,
			detalles,
			notasMaster,
			Q1,
			A1,
			Q2,
			A2,
			Q3,
			A3,
			Q4,
			A4,
			Q5,
			A5


		}

		private string CircleUI
		{
			get
			{
				return Character.Circle.ToString();
			}
		}
		private string FactionUI
		{
			get
			{
				// Find returns null when no faction has a matching ID, and the ?. then yields
				// null, so the faction line renders empty.
				var faction = DB.AllFactions.Find(x => x.ID == Character.FactionID);
				return faction?.Name;
			}
		}


		protected override async Task OnParametersSetAsync()
		{
			// The URL comes straight from the name: "Ana" gives "imgs/Profiles/Ana.png". Only a
			// 200 response keeps it; any other status code picks the dark placeholder avatar.
			var src = "imgs/Profiles/" + Character.Name + ".png";
			var result = await Http.GetAsync(src);
			if (result.StatusCode == HttpStatusCode.OK)
				imgSrc = src;
			else
				imgSrc = "imgs/AvatarNotSetImageDark.png";
			// Asks for a re-render so the img element picks up the newly chosen imgSrc.
			StateHasChanged();
		}

		/// <summary>
		/// Held only in this component's state and never stored, so the master notes start
		/// collapsed on each new instance.
		/// </summary>
		bool ShowMasterSeeds = false;
		void ToogleMasterSeeds()
		{
			ShowMasterSeeds = !ShowMasterSeeds;
		}

		async Task AddDevtToBePaid()
		{
			// Creates a debt of 1 with this character as the payer and a placeholder reason. It
			// goes into the in-memory list before StoreDebt, so the next render lists it even
			// while storing is still under way.
			var newDebt = new Debt(DB) { ID = Guid.NewGuid(), Amount = 1, PayingID = Character.ID, Reason = "to be entered" };
			DB.AllDebts.Add(newDebt);
			await DB.StoreDebt(newDebt); StateHasChanged();
		}

		async Task AddDebtToGetPaid()
		{
			// Same as AddDevtToBePaid, except that this character is set as the receiver.
			var newDebt = new Debt(DB) { ID = Guid.NewGuid(), Amount = 1, ReceivingID = Character.ID, Reason = "to be entered" };
			DB.AllDebts.Add(newDebt);
			await DB.StoreDebt(newDebt); StateHasChanged();
		}
		[Parameter] public EventCallback ForceUpdate { get; set; }
		/// <summary>
		/// Every editor gets this as its ForceUpdate callback. It saves the whole Character, not
		/// just one field, and then lets the parent react.
		/// </summary>
		async Task ForceUpdateAction()
		{
			await DB.StoreCharacter(Character);
			await ForceUpdate.InvokeAsync();
		}

		async Task DeleteCharacter(Character ch)
		{
			// The removal changes only the in-memory list. The search below runs over the
			// characters that remain.
			DB.AllCharacters.Remove(ch);
			//select a new character to show
			Character newSelectedCharacter = DB.AllCharacters.Find(x => x.FactionID == ch.FactionID);//either it shares the same faction or neither of them is assigned to a faction
			// The replacement is searched in order: same faction, then same circle, then the first
			// remaining character. For example, deleting the only member of a faction falls
			// through to the circle search.
			if (newSelectedCharacter == null) 
			{
				//if not found in the current faction, look if there is someone else in that circle
				newSelectedCharacter = DB.AllCharacters.Find(x => x.Circle == ch.Circle);
				if (newSelectedCharacter == null)
					newSelectedCharacter = DB.AllCharacters.FirstOrDefault();
			}
			// If no character remains, the deleted character's circle and faction stay current,
			// while CurrentCharacter becomes null.
			DB.CurrentCircle = (newSelectedCharacter ?? ch).Circle;
			DB.CurrentFaction = DB.GetFaction((newSelectedCharacter ?? ch).FactionID);
			DB.CurrentCharacter = newSelectedCharacter;
			await ForceUpdateAction();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			if (Character == null)
				return;
			// Character is the EditForm model. The ChildContent fragment ignores its EditContext
			// and always renders BuildSheet.
			builder.OpenComponent<EditForm>(0);
			builder.AddAttribute(1, "Model", Character);
			builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => BuildSheet));
			builder.CloseComponent();
		}

		void BuildSheet(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex");
			// Each column opens its own region at sequence 2 or 3, so both can number their frames
			// from 0 without clashing.
			BuildProfileColumn(builder, 2);
			BuildQuestionsAndDebtsColumn(builder, 3);
			builder.CloseElement();
		}

		void BuildProfileColumn(RenderTreeBuilder builder, int sequence)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "MainColumn");

			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "d-flex gap-4");
			builder.OpenElement(4, "img");
			builder.AddAttribute(5, "width", "255");
			builder.AddAttribute(6, "height", "255");
			builder.AddAttribute(7, "src", imgSrc);
			builder.CloseElement();
			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "d-flex flex-column");
			AddLabelLine(builder, 10, "MainTittle mb-1", Character.Name, v => Character.Name = v);
			AddLabelLine(builder, 11, "SubTitle flex-grow-1 opacity-75", Character.Kind, v => Character.Kind = v);
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "SubTitle flex-grow-1 opacity-75");
			builder.AddAttribute(14, "style", "line-height: 18px;");
			// The faction name is plain text, not an editor, so it cannot be changed from this
			// sheet.
			builder.AddContent(15, FactionUI);
			builder.CloseElement();
			AddLabelLine(builder, 16, "SubTitle flex-grow-1 opacity-75", Character.Motivation, v => Character.Motivation = v);
			AddLabelLine(builder, 17, "SubTitle flex-grow-1 opacity-75", Character.Tick, v => Character.Tick = v);
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(18, "div");
			builder.AddAttribute(19, "style", "opacity:0.6; margin-top:-10px; margin-bottom:5px");
			AddEditor<EditableTextArea>(builder, 20, Character.Aspecto, v => Character.Aspecto = v);
			builder.CloseElement();

			// NPCs get goals and details; player characters get the intimacy and corruption moves
			// plus four Let it out items. The two branches use separate sequence numbers (21–23
			// and 24–36), so toggling IsNPC never lets the differ match frames across them.
			if (Character.IsNPC)
			{
				AddEntry(builder, 21, "Objetivo Final", Character.FinalGoal, v => Character.FinalGoal = v);
				AddEntry(builder, 22, "Actualmente...", Character.CurrentGoal, v => Character.CurrentGoal = v);
				AddEntry(builder, 23, "Detalles", Character.Details, v => Character.Details = v);
			}
			else
			{
				AddEntry(builder, 24, "Intimidad", Character.IntimacyMovement, v => Character.IntimacyMovement = v);
				AddEntry(builder, 25, "Corrupción", Character.CorruptionMovement, v => Character.CorruptionMovement = v);
				builder.OpenElement(26, "div");
				builder.AddAttribute(27, "class", "Entry");
				builder.OpenElement(28, "div");
				builder.AddAttribute(29, "class", "EntryTitle");
				builder.AddContent(30, "Let it out");
				builder.OpenElement(31, "ul");
				builder.AddAttribute(32, "class", "EntryBody");
				AddListItem(builder, 33, Character.LIO1, v => Character.LIO1 = v);
				AddListItem(builder, 34, Character.LIO2, v => Character.LIO2 = v);
				AddListItem(builder, 35, Character.LIO3, v => Character.LIO3 = v);
				AddListItem(builder, 36, Character.LIO4, v => Character.LIO4 = v);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(37, "div");
			builder.AddAttribute(38, "class", "Entry");
			builder.AddAttribute(39, "style", "cursor: pointer;");
			builder.OpenElement(40, "div");
			builder.AddAttribute(41, "class", "EntryTitle");
			// Only the title takes the click. The notes body is left out of the tree entirely
			// while ShowMasterSeeds is false.
			builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToogleMasterSeeds));
			builder.AddContent(43, "Notas para el master");
			if (ShowMasterSeeds)
			{
				builder.OpenElement(44, "div");
				builder.AddAttribute(45, "class", "EntryBody");
				AddEditor<EditableLabel>(builder, 46, Character.MasterSeeds, v => Character.MasterSeeds = v);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseRegion();
		}

		void BuildQuestionsAndDebtsColumn(RenderTreeBuilder builder, int sequence)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "MainColumn");

			// The intro questions appear only for player characters.
			if (!Character.IsNPC)
			{
				builder.OpenElement(2, "div");
				builder.AddAttribute(3, "class", "IntroQuestions");
				// Every iteration reuses sequences 4–9, and items carry no key, so frames are
				// matched by position. Each lambda captures the iteration's own question, so each
				// setter writes to the right entry.
				foreach (var question in Character.InitialQuestions)
				{
					builder.OpenElement(4, "div");
					builder.AddAttribute(5, "class", "QuestionTitle");
					AddEditor<EditableLabel>(builder, 6, question.Question, v => question.Question = v);
					builder.OpenElement(7, "div");
					builder.AddAttribute(8, "class", "EntryBody");
					AddEditor<EditableTextArea>(builder, 9, question.Answer, v => question.Answer = v);
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
			}

			// An empty div used only for its m-4 margin as a spacer.
			builder.OpenElement(10, "div");
			builder.AddAttribute(11, "class", "m-4");
			builder.CloseElement();

			builder.OpenElement(12, "div");
			AddDebtHeader(builder, 13, "Deudas a cobrar", AddDebtToGetPaid);
			// Both lists are rebuilt with FindAll on every render, so added or deleted debts show
			// up without a separate cache.
			AddDebtItems(builder, 14, DB.AllDebts.FindAll(x => x.Receiving == Character), DebtViewer.DebTypes.ACobrar);
			builder.OpenElement(15, "div");
			AddDebtHeader(builder, 16, "Deudas a pagar", AddDevtToBePaid);
			AddDebtItems(builder, 17, DB.AllDebts.FindAll(x => x.Paying == Character), DebtViewer.DebTypes.APagar);
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(18, "div");
			builder.AddAttribute(19, "class", "d-flex justify-content-center");
			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "DeleteCharacterButton");
			// Deletes the character shown at the moment of the click; the returned Task is not
			// awaited by the lambda.
			builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { DeleteCharacter(Character); }));
			builder.AddContent(23, "Eliminar personaje");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// TEditor must accept parameters named ForceUpdate, BindingValue and BindingValueChanged.
		/// They are set by name, and render fails if one is missing. The setter is wrapped in an
		/// EventCallback with this component as receiver, so a value change also re-renders this
		/// sheet.
		/// </summary>
		void AddEditor<TEditor>(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue) where TEditor : IComponent
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<TEditor>(0);
			builder.AddAttribute(1, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdateAction));
			builder.AddAttribute(2, "BindingValue", value);
			builder.AddAttribute(3, "BindingValueChanged", EventCallback.Factory.Create<string>(this, setValue));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		/// <summary>
		/// Wraps a single-line EditableLabel in a div carrying the given CSS class; the heading
		/// lines at the top of the profile use it.
		/// </summary>
		void AddLabelLine(RenderTreeBuilder builder, int sequence, string cssClass, string value, Action<string> setValue)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", cssClass);
			AddEditor<EditableLabel>(builder, 2, value, setValue);
			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// Renders one li holding an EditableLabel; the four Let it out items use it.
		/// </summary>
		void AddListItem(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "li");
			AddEditor<EditableLabel>(builder, 1, value, setValue);
			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// Builds a titled entry whose body is a multi-line EditableTextArea.
		/// </summary>
		void AddEntry(RenderTreeBuilder builder, int sequence, string title, string value, Action<string> setValue)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "Entry");
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "EntryTitle");
			builder.AddContent(4, title);
			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "class", "EntryBody");
			AddEditor<EditableTextArea>(builder, 7, value, setValue);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// addDebt is wrapped as the plus icon's click callback; the two callers pass
		/// AddDebtToGetPaid or AddDevtToBePaid.
		/// </summary>
		void AddDebtHeader(RenderTreeBuilder builder, int sequence, string title, Func<Task> addDebt)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "d-flex");
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "EntryTitle");
			builder.AddContent(4, title);
			builder.CloseElement();
			builder.OpenElement(5, "div");
			builder.OpenElement(6, "img");
			builder.AddAttribute(7, "class", "ms-2 plusbutton");
			builder.AddAttribute(8, "style", "margin-bottom: -8px; cursor:pointer;");
			builder.AddAttribute(9, "width", "25");
			builder.AddAttribute(10, "src", "imgs/US/Add.svg");
			builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, addDebt));
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseRegion();
		}

		/// <summary>
		/// Each DebtViewer gets its debt, the direction, and StateHasChanged as DebtHasBeenDeleted.
		/// After a deletion this sheet re-renders and re-runs FindAll, so the item disappears.
		/// </summary>
		void AddDebtItems(RenderTreeBuilder builder, int sequence, List<Debt> debts, DebtViewer.DebTypes direction)
		{
			builder.OpenRegion(sequence);
			foreach (var debt in debts)
			{
				builder.OpenElement(0, "div");
				builder.AddAttribute(1, "class", "DebtItem");
				builder.OpenComponent<DebtViewer>(2);
				builder.AddAttribute(3, "debt", debt);
				builder.AddAttribute(4, "DebtDirection", direction);
				builder.AddAttribute(5, "DebtHasBeenDeleted", EventCallback.Factory.Create(this, StateHasChanged));
				builder.CloseComponent();
				builder.CloseElement();
			}
			builder.CloseRegion();
		}

	}
}
