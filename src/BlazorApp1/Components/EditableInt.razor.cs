/*
 * Shows an integer that turns into a small text input when clicked, and turns back when clicked
 * again or confirmed with the tick icon. The value is held as text in _value, starting at "0", and
 * parsed on every read of BindingValue, so _value must always hold a valid integer. Writing a
 * different number to BindingValue, from the parent or from the input's change binder, stores it,
 * raises BindingValueChanged and ForceUpdate, and re-renders. The editor elements stay in the tree
 * and are only collapsed to zero size when not editing, so MainInput is captured on the first
 * render and can be focused later.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;


namespace BlazorApp1.Components
{






    public partial class EditableInt : ComponentBase
    {
        [Parameter]
        public EventCallback ForceUpdate { get; set; }

        /// <summary>
        /// The setter runs each time the parent sets parameters. Passing the current number returns
        /// early, so an unchanged value raises no callbacks. Example: with _value "5", a parent
        /// value of 5 does nothing; an input change to 8 sets _value to "8" and fires
        /// BindingValueChanged(8) and then ForceUpdate.
        /// </summary>
        [Parameter]
        public int BindingValue
        {
            get { return int.Parse(_value); }

            set
            {
                if (value == int.Parse(_value))
                {
                    return;
                }

                _value = value.ToString();
                // A property setter cannot await, so these callbacks are started without waiting
                // for them to finish.
                BindingValueChanged.InvokeAsync(value);
                StateHasChanged();
                ForceUpdate.InvokeAsync();
            }
        }

		private string _value = "0";

		[Parameter]
		public EventCallback<int> BindingValueChanged { get; set; }

		private ElementReference MainInput;
        private bool IsEditing = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column");
            // Clicking anywhere in the component toggles editing. The inner container stops
            // propagation, so clicks on the input itself do not toggle.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToogleEditing));
            builder.AddAttribute(3, "b-oy5ham1cle");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", IsEditing ? "height:0;" : "margin-top:-5px;");
            builder.AddAttribute(6, "b-oy5ham1cle");
            builder.AddContent(7, BindingValue);
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "d-flex gap-1");
            builder.AddAttribute(10, "style", !IsEditing ? "height: 0; width:0; outline:none; overflow:hidden;" : "");
            builder.AddEventStopPropagationAttribute(11, "onclick", true);
            builder.AddAttribute(12, "b-oy5ham1cle");

            builder.OpenElement(13, "input");
            builder.AddAttribute(14, "class", "SimpleImput");
            builder.AddAttribute(15, "type", "text");
            builder.AddAttribute(16, "style", !IsEditing ? "height: 0; width:0; outline:none;" : "width: 50px;");
            builder.AddAttribute(17, "value", BindConverter.FormatValue(BindingValue, culture: null));
            // The binder converts the typed text to int and writes it through the BindingValue
            // setter, so the change is stored and reported as soon as the input changes, before
            // the tick is clicked.
            builder.AddAttribute(18, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => { BindingValue = value; }, BindingValue, culture: null));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(19, "b-oy5ham1cle");
            builder.AddElementReferenceCapture(20, reference => { MainInput = reference; });
            builder.CloseElement();

            builder.OpenElement(21, "img");
            builder.AddAttribute(22, "src", "imgs/US/TickIcon.svg");
            builder.AddEventPreventDefaultAttribute(23, "onclick", true);
            // Stopping propagation keeps the outer div's toggle from also running, which would
            // reopen editing right after ConfirmEdit closes it.
            builder.AddEventStopPropagationAttribute(24, "onclick", true);
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmEdit));
            builder.AddAttribute(26, "b-oy5ham1cle");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task ToogleEditing()
        {
            IsEditing = !IsEditing;



            if (IsEditing == true)
            {
                // Focusing works because the input is already rendered, only collapsed.
                await MainInput.FocusAsync();
            }
            else
            {
                // Assigning the same parsed value hits the setter's early return. The explicit
                // InvokeAsync below is what reports the value when leaving edit mode.
                BindingValue = int.Parse(_value);
                await BindingValueChanged.InvokeAsync(BindingValue);
            }

            StateHasChanged();
            await ForceUpdate.InvokeAsync();
        }

        private async Task ConfirmEdit()
        {
            IsEditing = false;
            // As in ToogleEditing, this assignment changes nothing and the next line reports the
            // value. Blazor re-renders after the click handler, so no StateHasChanged call is
            // needed here.
            BindingValue = int.Parse(_value);
            await BindingValueChanged.InvokeAsync(BindingValue);
            await ForceUpdate.InvokeAsync();
        }

    }
}
