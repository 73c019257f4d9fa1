using Microsoft.AspNetCore.Components;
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
    }
}
