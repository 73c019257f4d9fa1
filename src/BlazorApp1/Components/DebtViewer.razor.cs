/*
 * Renders one debt as a row with the counterpart's name, the amount, an editable reason and a
 * close icon, followed by a character picker. DebtDirection decides which side of the debt the row
 * shows and edits. counterpartName, SelectedCharacter and SelectionFinished each pick Receiving
 * for APagar and Paying for ACobrar, so the three must stay in step. Each edit changes the debt
 * object and then calls DB.StoreDebt. Clicking the close icon when the amount is 1 instead removes
 * the debt from DB.AllDebts and tells the parent through DebtHasBeenDeleted.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;
using BlazorApp1.Components;

namespace BlazorApp1.Components
{
    public partial class DebtViewer : ComponentBase
    {
        public enum DebTypes
        {
            APagar = 0,
            ACobrar = 1,
        }

        [Parameter]
        public Debt debt { get; set; }

        [Parameter]
        public DebTypes DebtDirection { get; set; }

        [Parameter]
        public EventCallback DebtHasBeenDeleted { get; set; }

        [Inject]
        private iUSDB DB { get; set; }

        /// <summary>
        /// Passed to CharacterSelectionView as CurrentStatus. OpenSelectionBox sets it to Maximiced
        /// and SelectionFinished sets it back to Minimiced, and the next render pushes the change
        /// to the child.
        /// </summary>
        private CharacterSelectionView.ViewStatuses SelectionVisibility = CharacterSelectionView.ViewStatuses.Minimiced;

		public DebtViewer()
        {
            debt = new Debt(DB);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The row names the other party: the payer for ACobrar, otherwise the receiver.
            string counterpartName = DebtDirection == DebTypes.ACobrar ? debt.Paying.Name : debt.Receiving.Name;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex my-2");
            builder.AddAttribute(2, "style");
            builder.AddAttribute(3, "b-yte842czh5");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex flex-column align-items-center");
            builder.AddAttribute(6, "b-yte842czh5");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "NameButton");
            // Clicking the name opens the character picker rendered at the end of this tree.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSelectionBox));
            builder.AddAttribute(10, "b-yte842czh5");
            builder.AddContent(11, counterpartName);
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "m-2");
            builder.AddAttribute(14, "role", "button");
            // Each click on the amount adds one and stores the debt.
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InreaseDebt));
            builder.AddAttribute(16, "b-yte842czh5");
            builder.AddContent(17, debt.Amount);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "ms-2 flex-grow-1 TransparentTextArea");
            builder.AddAttribute(20, "style", "font-weight: 300; opacity: 0.8; ");
            builder.AddAttribute(21, "b-yte842czh5");
            builder.OpenComponent<EditableTextArea>(22);
            // BindingValueChanged only writes debt.Reason. ForceUpdate, through ForceUpdateAction,
            // is what stores the debt and re-renders the row.
            builder.AddAttribute(23, "ForceUpdate", EventCallback.Factory.Create(this, ForceUpdateAction));
            builder.AddAttribute(24, "BindingValue", debt.Reason);
            builder.AddAttribute(25, "BindingValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { debt.Reason = value; }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "style", "padding: 5px; cursor:pointer");
            // The close icon lowers the amount by one per click and deletes the debt only when the
            // amount is 1.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteDebt));
            builder.AddAttribute(29, "b-yte842czh5");
            builder.AddMarkupContent(30, "<img src=\"imgs/US/CloseWhite.svg\" width=\"20\" b-yte842czh5>");
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenComponent<CharacterSelectionView>(31);
            builder.AddAttribute(32, "CurrentStatus", SelectionVisibility);
            builder.AddAttribute(33, "SelectedCharacter", SelectedCharacter);
            builder.AddAttribute(34, "CharacterSelected", EventCallback.Factory.Create<Character>(this, SelectionFinished));
            builder.CloseComponent();
        }

        private void InreaseDebt()
        {
            debt.Amount+= 1;
            DB.StoreDebt(debt);
        }

        /// <summary>
        /// Example: amount 3 becomes 2 and is stored. Amount 1 is removed from DB.AllDebts, the
        /// parent is notified, and then the stored debt is deleted. Any amount other than 1,
        /// including 0, is decremented.
        /// </summary>
        private async Task DeleteDebt()
        {
            if(debt.Amount != 1)
            {
                debt.Amount -= 1;
                await DB.StoreDebt(debt);
            } else
            {
                // The debt leaves the in-memory list before the parent is notified, so a parent
                // that re-reads DB.AllDebts during the callback no longer finds it.
                DB.AllDebts.Remove(debt);
                await DebtHasBeenDeleted.InvokeAsync();
                await DB.DeleteDebt(debt);
            }
        }

        private async Task ForceUpdateAction()
        {
            await DB.StoreDebt(debt);
            StateHasChanged();
        }

        private void OpenSelectionBox()
        {
            SelectionVisibility = CharacterSelectionView.ViewStatuses.Maximiced;
        }

        /// <summary>
        /// The chosen character replaces the counterpart side: ReceivingID for APagar, PayingID for
        /// ACobrar. This matches what SelectedCharacter returns.
        /// </summary>
        private void SelectionFinished(Character selected)
        {
            SelectionVisibility = CharacterSelectionView.ViewStatuses.Minimiced;

            if (DebtDirection == DebTypes.APagar){
                debt.ReceivingID = selected.ID;
            } else
            {
                debt.PayingID = selected.ID;
            }
            DB.StoreDebt(debt);
        }

        /// <summary>
        /// The counterpart currently linked to the debt, passed to the picker as SelectedCharacter.
        /// </summary>
        private Character SelectedCharacter
        {
            get
            {
                if (DebtDirection == DebTypes.APagar) { return debt.Receiving; }
                return debt.Paying;
            }
        }

    }
}
