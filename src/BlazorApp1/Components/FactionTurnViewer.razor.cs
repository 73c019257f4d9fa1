using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorApp1.Components
{
    public partial class FactionTurnViewer : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FactionActionViwer>(0);
            builder.AddAttribute(1, "ForceUpdate", ForceUpdate);
            builder.CloseComponent();
        }
    }
}
