/*
 * Renders nothing but a FactionActionViwer and passes it the ForceUpdate callback this component
 * receives, so the inner component can make the page rebuild its menu.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using USCharacterSupport;
using BlazorApp1.Components;

namespace BlazorApp1.Components
{
    public partial class FactionTurnViewer : ComponentBase
    {
        [Parameter]
        public EventCallback ForceUpdate { get; set; }

        [Inject]
        private iUSDB DB { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FactionActionViwer>(0);
            builder.AddAttribute(1, "ForceUpdate", ForceUpdate);
            builder.CloseComponent();
        }
    }
}
