/*
 * Builds the side menu by hand with a Blazor render tree: a rumours button, four circle tabs, the
 * factions of the current circle with their characters, a faction-turn button, an export button
 * and a file input for import. All shared state lives on the injected DB object: the current
 * circle, faction and character, and the lists of characters, factions, debts, rumours and faction
 * actions. Clicks update those DB fields and then raise the parameter callbacks so the parent can
 * react. Export serializes the lists to JSON and passes them to a JavaScript function as a stream.
 * Import reads a JSON file, refills every list in place and then calls DB.FixRellationships.
 */
using BlazorApp1.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Text;
using System.Text.Json;
using USCharacterSupport;

namespace BlazorApp1.Components
{
    public class MenuViewer : ComponentBase
    {
        /// <summary>
        /// Scope attribute added to every element so the component's scoped CSS selectors match;
        /// the same literal appears inside the raw markup strings further down, so both must change
        /// together.
        /// </summary>
        private const string CssScope = "b-3kh4gw1my9";

        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private iUSDB DB { get; set; }

        [Parameter]
        public EventCallback<Character> CharacterSelected { get; set; }
        [Parameter]
        public EventCallback<Faction> FactionSelected { get; set; }
        [Parameter]
        public EventCallback ShowRumours { get; set; }
        [Parameter]
        public EventCallback ShowFactionTurn { get; set; }
        [Parameter]
        public EventCallback ForceUpdate { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per source position, not per element. Elements emitted inside
        /// the loops reuse 39 to 59 on every pass, which is what Blazor's diffing expects, so any
        /// edit must keep each position's number constant and increasing in code order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "MainMenu d-flex flex-column");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "MenuBigButton");
            // The callback's task is discarded rather than awaited, so the click handler finishes
            // before ShowRumours does.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ShowRumours.InvokeAsync(); }));
            builder.AddAttribute(6, CssScope);
            builder.AddMarkupContent(7, "\r\n\t\tRumores\r\n\t");
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n\t");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "MenuTopRow ");
            builder.AddAttribute(11, CssScope);

            builder.OpenElement(12, "div");
            // Only the tab matching DB.CurrentCircle gets the selected class; for example, with
            // CurrentCircle set to Night, only the "N" tab is highlighted.
            builder.AddAttribute(13, "class", "MenuTopRowItem SubTitle " + (DB.CurrentCircle == Circles.Mortalis ? "MenuTopRowItemSelected" : ""));
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { CircleSelected(Circles.Mortalis); }));
            builder.AddAttribute(15, CssScope);
            builder.AddContent(16, "M");
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n\t\t");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "MenuTopRowItem SubTitle " + (DB.CurrentCircle == Circles.Night ? "MenuTopRowItemSelected" : ""));
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { CircleSelected(Circles.Night); }));
            builder.AddAttribute(21, CssScope);
            builder.AddContent(22, "N");
            builder.CloseElement();
            builder.AddMarkupContent(23, "\r\n\t\t");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "MenuTopRowItem SubTitle " + (DB.CurrentCircle == Circles.Power ? "MenuTopRowItemSelected" : ""));
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { CircleSelected(Circles.Power); }));
            builder.AddAttribute(27, CssScope);
            builder.AddContent(28, "P");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n\t\t");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "MenuTopRowItem SubTitle " + (DB.CurrentCircle == Circles.Wild ? "MenuTopRowItemSelected" : ""));
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { CircleSelected(Circles.Wild); }));
            builder.AddAttribute(33, CssScope);
            builder.AddContent(34, "V");
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n\t");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "MiddleSection flex-grow-1");
            builder.AddAttribute(38, CssScope);

            // FindAll returns a new list, so the loop iterates a snapshot and factions of other
            // circles are not rendered. Each iteration has its own fac variable, so every header's
            // click handler captures its own faction.
            foreach (Faction fac in DB.AllFactions.FindAll(x => x.Circle == DB.CurrentCircle))
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "FactionContainer");
                // Every faction except DB.CurrentFaction is dimmed to 40% opacity.
                builder.AddAttribute(41, "style", fac == DB.CurrentFaction ? "" : "opacity:0.4;");
                builder.AddAttribute(42, CssScope);

                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "MenuFactionHeader");
                builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FactionClicked(fac)));
                builder.AddAttribute(46, CssScope);
                builder.AddContent(47, fac.Name);
                builder.AddMarkupContent(48, "\r\n\t\t\t\t\t");
                builder.OpenElement(49, "img");
                builder.AddAttribute(50, "src", "imgs/US/Add.svg");
                builder.AddAttribute(51, "width", "24");
                // The add icon sits inside the clickable header; the stop-propagation attribute on
                // the next line keeps this click from also firing FactionClicked on the header.
                builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = CreatePlayerAtFaction(fac); }));
                builder.AddEventStopPropagationAttribute(53, "onclick", true);
                builder.AddAttribute(54, CssScope);
                builder.CloseElement();
                builder.CloseElement();

                // Characters are matched to the faction only by FactionID, so a character whose
                // FactionID matches no faction in the current circle is not listed.
                foreach (Character ch in DB.AllCharacters.FindAll(x => x.FactionID == fac.ID))
                {
                    builder.OpenElement(55, "div");
                    // The embedded line breaks separate the class tokens: "CurrentCharacter" marks
                    // the selected character and "Character" marks every non-NPC.
                    builder.AddAttribute(56, "class", "MenuCharacterItem \r\n\t\t\t\t\t\t" + (ch == DB.CurrentCharacter ? "CurrentCharacter" : "") + "\r\n\t\t\t\t\t\t" + (!ch.IsNPC ? "Character" : ""));
                    builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CharacterClicked(ch)));
                    builder.AddAttribute(58, CssScope);
                    builder.AddContent(59, ch.Name);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "MenuFactionHeader");
            builder.AddAttribute(62, "style", "opacity: 0.4;");
            // The "new faction" entry is always dimmed, whatever faction is current.
            builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateFaction));
            builder.AddAttribute(64, CssScope);
            // Raw markup cannot take an attribute through AddAttribute, so the scope attribute is
            // written literally into the string.
            builder.AddMarkupContent(65, "<img src=\"imgs/US/Add.svg\" width=\"28\" b-3kh4gw1my9>\r\n\t\t\t");
            builder.AddMarkupContent(66, "<div b-3kh4gw1my9>Nueva Facción</div>");
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "MenuBigButton");
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ShowFactionTurn.InvokeAsync(); }));
            builder.AddAttribute(70, CssScope);
            builder.AddContent(71, "Turno de facciones");
            builder.CloseElement();

            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "MenuBigButton");
            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadAllPlayers));
            builder.AddAttribute(75, CssScope);
            builder.AddContent(76, "Descargar todo");
            builder.CloseElement();

            // The chosen file is passed to LoadDataPack through the OnChange callback.
            builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputFile>(77);
            builder.AddAttribute(78, "OnChange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>(this, LoadDataPack));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the character, then sets its faction by looking up FactionID; if no faction has
        /// that ID, Find returns null and CurrentFaction becomes null.
        /// </summary>
        async Task CharacterClicked(Character ch)
        {
            DB.CurrentCharacter = ch;
            DB.CurrentFaction = DB.AllFactions.Find(x => x.ID == ch.FactionID);

            await CharacterSelected.InvokeAsync(ch);
        }
        async Task FactionClicked(Faction f)
        {
            await FactionSelected.InvokeAsync(f);
        }

        /// <summary>
        /// Returns void, so the click that calls it does not wait for FactionSelected to finish.
        /// </summary>
        async void CircleSelected(Circles newCircle)
        {
            DB.CurrentCircle = newCircle;
            // Prefers the first faction in the new circle that has at least one member, and falls
            // back to the first faction in that circle. If the circle has no factions, null is
            // passed to FactionSelected. DB.CurrentFaction is not set here.
            Faction fac = DB.AllFactions.Find(x => x.Circle== newCircle && DB.GetMembersOfFaction(x).Count>0);
            if (fac==default) 
                fac = DB.AllFactions.Find(x => x.Circle == newCircle);
            await FactionSelected.InvokeAsync(fac);
        }
        /// <summary>
        /// The new faction joins the current circle and gets a fresh Guid; DB.CurrentFaction is not
        /// changed here, only reported through FactionSelected.
        /// </summary>
        async Task CreateFaction()
        {
            Faction f = new Faction
            {
                Circle = DB.CurrentCircle,
                ID = Guid.NewGuid(),
                Name = "Nueva Facción",
            };
            DB.AllFactions.Add(f);
            await FactionSelected.InvokeAsync(f);
        }
        async Task CreatePlayerAtFaction(Faction fac)
        {
            // Must be set before the character is built, because its FactionID is read back from
            // DB.CurrentFaction.
            DB.CurrentFaction = fac;

            Character ch = new Character
            {
                Circle = DB.CurrentCircle,
                FactionID = DB.CurrentFaction.ID,
                ID = Guid.NewGuid(),
                Name = "Nombre"
            };
            DB.AllCharacters.Add(ch);
            DB.CurrentCircle = ch.Circle;
            DB.CurrentCharacter = ch;
            // CharacterSelected is awaited before ForceUpdate, so the parent handles the selection
            // before it is asked to refresh.
            await CharacterSelected.InvokeAsync(ch);
            await ForceUpdate.InvokeAsync();
        }

        /// <summary>
        /// The data pack refers to DB's own lists, so the export reflects their contents at the
        /// moment of serialization, using default JsonSerializer options.
        /// </summary>
        async Task DownloadAllPlayers()
        {
            FullDataPack datapack = new FullDataPack
            {
                Characters = DB.AllCharacters,
                Factions = DB.AllFactions,
                Debts = DB.AllDebts,
                Rumors = DB.Rumors,
                FactionActions = DB.FactionActions
            };

            string jsonString = JsonSerializer.Serialize<FullDataPack>(datapack);

            var stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // The stream reference is disposed when the method returns, after the JavaScript call
            // has been awaited.
            using var streamRef = new DotNetStreamReference(stream: stream);

            // Requires a JavaScript function named DownloadJson on the page that accepts a file
            // name and a .NET stream reference.
            await JSRuntime.InvokeVoidAsync("DownloadJson", "Everything.json",streamRef);
        }

        async Task LoadDataPack(Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs e)
        {   
            MemoryStream ms = new MemoryStream();
            // The read limit is 512,000 bytes; a larger file makes OpenReadStream throw before
            // anything in DB is touched.
            await e.File.OpenReadStream(512000).CopyToAsync(ms);
            byte[] bytes= ms.ToArray();

            string jsonString="";
            using (MemoryStream stream = new MemoryStream(bytes))
            using (StreamReader sr = new StreamReader(stream))
            {

                jsonString = sr.ReadToEnd();
            }

            // Parsing uses default options, so property names must match in case. Malformed JSON
            // throws here, before any list is cleared, which leaves DB unchanged.
            FullDataPack fdp = JsonSerializer.Deserialize<FullDataPack>(jsonString);

            // Each list is cleared and refilled in place rather than replaced, so other code
            // holding the same list instance sees the new contents.
            DB.AllCharacters.Clear();
            foreach(Character ch in fdp.Characters)
            {
                DB.AllCharacters.Add(ch);
            }

            DB.AllFactions.Clear();
            foreach(Faction f in fdp.Factions)
            {
                DB.AllFactions.Add(f);
            }
            DB.AllDebts.Clear();
            foreach(Debt d in fdp.Debts)
            {
                // Debts are rebuilt through the Debt(DB) constructor with their four fields
                // copied, while characters, factions, rumours and actions are added exactly as
                // deserialized.
                Debt d2 = new Debt(DB);
                d2.ReceivingID = d.ReceivingID;
                d2.PayingID = d.PayingID;
                d2.Reason = d.Reason;
                d2.Amount = d.Amount;

                DB.AllDebts.Add(d2);
            }
            DB.Rumors.Clear();
            foreach(Rumor r in fdp.Rumors)
            {
                DB.Rumors.Add(r);
            }
            DB.FactionActions.Clear();
            foreach(FactionAction fa in fdp.FactionActions)
            {
                DB.FactionActions.Add(fa);
            }

            // Runs only after all five lists have been refilled.
            DB.FixRellationships();

            // Asks Blazor to re-render the menu from the newly loaded data.
            StateHasChanged();
        }
    }
}
