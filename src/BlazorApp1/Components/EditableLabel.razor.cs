/*
 * Shows a text value through DecodedString and lets the user replace it in an auto-growing
 * textarea, confirmed with a tick icon. Typing goes into AreaContent, a draft kept apart from
 * BindingValue. When editing starts, ToogleEditing copies the current value into the draft and
 * into PreviousValue. ConfirmEdit commits the draft, reports it through BindingValueChanged, calls
 * ForceUpdate only when the text differs from PreviousValue, and leaves edit mode. Leaving edit
 * mode by clicking the component drops the draft instead, because the next edit starts again from
 * BindingValue.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using USCharacterSupport;

namespace BlazorApp1.Components
{
    public partial class EditableLabel : ComponentBase
    {
		[Parameter]
		public EventCallback ForceUpdate { get; set; }

		[Parameter]
		public string BindingValue
        {
            get { return _value; }
            // A null from the parent is ignored and the last value kept, so BindingValue is never
            // null and the empty-string check in BuildRenderTree holds.
            set {if (value != null) { _value = value; } }
        }

		private string _value = "";

        string PreviousValue = "";
		string AreaContent = "";

		[Parameter]
		public EventCallback<string> BindingValueChanged { get; set; }

		[Parameter]
		public EventCallback UpdateUIRequested { get; set; }

		private ElementReference MainInput;
        private bool IsEditing = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The editor collapses only when not editing and there is text. An empty value keeps
            // the textarea visible so there is something to click and type into.
            bool hideEditor = !IsEditing && BindingValue != "";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToogleEditing));
            builder.AddAttribute(3, "b-alpj87x5ff");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", IsEditing ? "height:0; width:0; overflow:hidden;" : "");
            builder.AddAttribute(6, "b-alpj87x5ff");
            builder.OpenComponent<DecodedString>(7);
            builder.AddAttribute(8, "Value", BindingValue);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex gap-1");
            builder.AddAttribute(11, "style", hideEditor ? "height: 0; width:0; outline:none; overflow:hidden;" : "");
            builder.AddAttribute(12, "b-alpj87x5ff");

            builder.OpenElement(13, "textarea");
            builder.AddAttribute(14, "rows", "1");
            builder.AddAttribute(15, "class", "SimpleImput");
            builder.AddAttribute(16, "type", "text");
            builder.AddEventPreventDefaultAttribute(17, "onclick", true);
            // Clicks on the textarea stop here, so they do not toggle edit mode through the outer
            // div.
            builder.AddEventStopPropagationAttribute(18, "onclick", true);
            // Inline script sizes the textarea to its content. Clearing the height first lets it
            // shrink before it is set to scrollHeight.
            builder.AddAttribute(19, "oninput", "this.style.height = \"\";this.style.height = this.scrollHeight + \"px\"");
            builder.AddAttribute(20, "style", hideEditor ? "height: 0; width:0; outline:none;" : "width:100%");
            builder.AddAttribute(21, "value", BindConverter.FormatValue(AreaContent, culture: null));
            // Changes only update the draft. Nothing reaches BindingValue until ConfirmEdit.
            builder.AddAttribute(22, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { AreaContent = value; }, AreaContent, culture: null));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(23, "b-alpj87x5ff");
            builder.AddElementReferenceCapture(24, reference => { MainInput = reference; });
            builder.CloseElement();

            builder.OpenElement(25, "img");
            builder.AddAttribute(26, "src", "imgs/US/TickIcon.svg");
            builder.AddEventPreventDefaultAttribute(27, "onclick", true);
            builder.AddEventStopPropagationAttribute(28, "onclick", true);
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmEdit));
            builder.AddAttribute(30, "b-alpj87x5ff");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(31, "<style b-alpj87x5ff>\r\n\t.SimpleImput {\r\n\t\tborder: none;\r\n\t\tpadding: 0;\r\n\t\tmargin: 0;\r\n\t}\r\n</style>");
        }

        private async Task ToogleEditing()
        {
            IsEditing = !IsEditing;



            if (IsEditing == true)
            {
                // Snapshot taken when editing starts; ConfirmEdit compares against it to decide
                // whether to call ForceUpdate.
                PreviousValue = BindingValue;
                AreaContent = BindingValue;
                await MainInput.FocusAsync();
            }

            StateHasChanged();
        }

        private async Task ConfirmEdit()
        {


            BindingValue = AreaContent;

            await BindingValueChanged.InvokeAsync(AreaContent);
         
            // Example: with PreviousValue "abc", a draft of "abc" skips ForceUpdate, while "abd"
            // calls it.
            if (BindingValue != PreviousValue)
            {
                await ForceUpdate.InvokeAsync();
            }


            // This flips IsEditing, which closes the editor when in edit mode. If the tick is
            // clicked while not editing, which can happen when the value is empty and the editor
            // stays visible, the flip opens editing instead and takes a new snapshot.
            await ToogleEditing();

            StateHasChanged();
        }
    }
}
