/*
 * Lets the user pick a faction and then see what it is working on and its generic moves.
 * CurrentStatus drives a two-screen flow. ShowAvailableFactions lists the factions from
 * DB.AllFactions in one row per Circles value. Clicking a faction stores it in SelectedFaction and
 * switches to ShowAvailableMovement, whose close icon switches back. Any other status renders
 * nothing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;
namespace BlazorApp1.Components
{
    public partial class FactionActionViwer : ComponentBase
    {

        [Parameter]
        public EventCallback ForceUpdate { get; set; }

        [Inject]
        private iUSDB DB { get; set; }

        private async Task ForceUpdateAction()
        {
            await ForceUpdate.InvokeAsync();
        }

        /// <summary>
        /// Starts as an empty Faction so the field is never null. The first faction click replaces
        /// it.
        /// </summary>
        private Faction SelectedFaction = new Faction();

        enum Statuses
        {
            ShowAvailableFactions,
            ShowAvailableMovement,
            Finished,
        }

        Statuses CurrentStatus = Statuses.ShowAvailableFactions;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning after the list means only one screen is built per render.
            if (CurrentStatus == Statuses.ShowAvailableFactions)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "AvailableFactionsContainer");
                builder.AddAttribute(2, "b-n03590q4p1");
                builder.AddMarkupContent(3, "<div class=\"SubTitle\" b-n03590q4p1>Añadir Acción de facción</div>");

                // One row per Circles value, in enum order. A circle with no factions still
                // produces an empty row.
                foreach (Circles circle in Enum.GetValues(typeof(Circles)))
                {
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "d-flex");
                    builder.AddAttribute(6, "b-n03590q4p1");

                    // Sequence numbers inside the loops stay fixed, because render-tree sequence
                    // numbers must follow source position, not iteration.
                    foreach (Faction faction in DB.AllFactions.Where(x => x.Circle == circle))
                    {
                        builder.OpenElement(7, "div");
                        builder.AddAttribute(8, "class", "ClicableFaction DeepBlueMiddle");
                        // Stagnant factions are dimmed but stay clickable.
                        builder.AddAttribute(9, "style", faction.Status == FactionStatuses.Stagnant ? "opacity: 0.5;" : "");
                        // The lambda captures the loop variable. foreach gives each iteration its
                        // own variable, so each element selects its own faction.
                        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FactionClicked(faction)));
                        builder.AddAttribute(11, "b-n03590q4p1");
                        builder.AddContent(12, faction.Name);
                        builder.AddMarkupContent(13, " ");
                        builder.AddContent(14, GenerateImage(faction));
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                builder.CloseElement();
                return;
            }

            if (CurrentStatus == Statuses.ShowAvailableMovement)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "AvailableFactionsContainer");
                builder.AddAttribute(17, "b-n03590q4p1");

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "d-flex justify-content-between SubTitle");
                builder.AddAttribute(20, "b-n03590q4p1");
                builder.AddContent(21, SelectedFaction.Name);
                builder.AddContent(22, " (F:");
                // Example: a faction with Strength 3 and Size 2 gets the header "Name (F:3 T:2)".
                builder.AddContent(23, SelectedFaction.Strength);
                builder.AddContent(24, " T:");
                builder.AddContent(25, SelectedFaction.Size);
                builder.AddMarkupContent(26, ")");
                builder.OpenElement(27, "img");
                builder.AddAttribute(28, "src", "imgs/US/CloseWhite.svg");
                builder.AddAttribute(29, "style", "cursor:pointer");
                builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelFactionSelection));
                builder.AddAttribute(31, "b-n03590q4p1");
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(32, "<div class=\"BigText mt-2\" b-n03590q4p1>Ahora mismo...</div>");

                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "ps-2");
                builder.AddAttribute(35, "b-n03590q4p1");
                builder.OpenComponent<EditableTextArea>(36);
                // Shows the selected faction's CurrentlyWorkingOn as the area's value.
                builder.AddAttribute(37, "BindingValue", SelectedFaction.CurrentlyWorkingOn);
                builder.CloseComponent();
                builder.CloseElement();

                builder.AddMarkupContent(38, "<div class=\"BigText mt-2\" b-n03590q4p1>Movimientos de facción</div>");

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "MovmentsContainer");
                builder.AddAttribute(41, "b-n03590q4p1");
                // One SimpleMoveViewer per generic move, showing its Name as the title and its
                // Body as the detail.
                foreach (Move move in SelectedFaction.GenericFactionMovements)
                {
                    builder.OpenElement(42, "div");
                    builder.AddAttribute(43, "class", "Move");
                    builder.AddAttribute(44, "b-n03590q4p1");
                    builder.OpenComponent<SimpleMoveViewer>(45);
                    builder.AddAttribute(46, "Title", move.Name);
                    builder.AddAttribute(47, "Detail", move.Body);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
            }
        }

		private void FactionClicked(Faction fac)
        {
            // Setting both fields is enough, because Blazor re-renders after the click handler and
            // then builds the movement screen.
            SelectedFaction = fac;
            CurrentStatus = Statuses.ShowAvailableMovement;
        } 

        private void CancelFactionSelection()
        {
            // SelectedFaction is kept as it is; the next faction click replaces it.
            CurrentStatus = Statuses.ShowAvailableFactions;
        }

        /// <summary>
        /// Decaying maps to the down icon, Stagnant to the equal icon, and any other status to the
        /// up icon. The result is cast to MarkupString so AddContent inserts the img tag as HTML
        /// rather than as escaped text.
        /// </summary>
        MarkupString GenerateImage(Faction fac)
        {
            string name = "";
            if (fac.Status == FactionStatuses.Decaying) { name = "CircleIcon_Down.png"; } else if (fac.Status == FactionStatuses.Stagnant) { name = "CircleIcon_equal.png"; } else { name = "CircleIcon_Up.png"; }

            return (MarkupString)("<img src=\"imgs/US/" + name + "\">");
        }
    }
}
