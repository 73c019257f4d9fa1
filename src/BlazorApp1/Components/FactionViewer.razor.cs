/*
 * Shows one Faction object as an editable sheet and writes each edit straight back into that same
 * object. BuildRenderTree wraps the content in an EditForm over the faction and lays out two
 * columns. The left column holds name, kind, circle, a clickable status icon, strength and size
 * with three-box temporary tracks, and free-text sections. The right column lists members fetched
 * from the injected DB service, then the faction's own Minions. Private methods here handle status
 * cycling, the temporary tracks, adding and removing minions and the master-seeds toggle, and
 * several edits are passed on to the parent through ForceUpdate.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Text.Json;
using USCharacterSupport;
using Microsoft.AspNetCore.Components.Rendering;
using System.Security.Principal;

namespace BlazorApp1.Components
{
	/// <summary>
	/// State held by the component is only the Faction reference and the ShowMasterSeeds flag;
	/// everything shown is read fresh from Faction and DB on each render.
	/// </summary>
	public class FactionViewer : ComponentBase
	{
		/// <summary>
		/// Defaults to a fresh Faction so the component can render when the parent sets nothing; a
		/// parent that explicitly passes null gets the placeholder branch of BuildRenderTree
		/// instead.
		/// </summary>
		[Parameter]
		public Faction Faction { get; set; } = new Faction();

		/// <summary>
		/// Text form of the faction's circle; the render tree builds the same string inline with
		/// Faction.Circle.ToString().
		/// </summary>
		private string CircleUI
		{
			get
			{
				return Faction.Circle.ToString();
			}
		}

		/// <summary>
		/// Starts false, so the Master seeds editor is absent from the tree until the first toggle;
		/// the flag lives per component instance and is not stored in the Faction.
		/// </summary>
		private bool ShowMasterSeeds;
		/// <summary>
		/// Wired to the click of both the Master seeds title and the Minions title, so clicking
		/// either one flips this same flag.
		/// </summary>
		private void ToogleMasterSeeds() { ShowMasterSeeds = !ShowMasterSeeds; }

		/// <summary>
		/// Runs from a row's delete icon when it is clicked, which is after the render loop has
		/// finished enumerating Faction.Minions. The callback was created with this component as
		/// receiver, so the component re-renders afterwards without the removed row.
		/// </summary>
		private void RemoveMinion(Minion min)
		{
			Faction.Minions.Remove(min);
		}

		/// <summary>
		/// Cycles Rising to Stagnant to Decaying and back to Rising on each click of the status
		/// icon. Any value other than Rising or Stagnant falls into the last branch and becomes
		/// Rising, so one click always lands on one of the three states the icon can show.
		/// </summary>
		private void ChangeStatus()
		{
			if (Faction.Status == FactionStatuses.Rising) Faction.Status = FactionStatuses.Stagnant;
			else if (Faction.Status == FactionStatuses.Stagnant) Faction.Status = FactionStatuses.Decaying;
			else Faction.Status = FactionStatuses.Rising;
		}

		/// <summary>
		/// newVal is the 1-based number of the clicked box, but the track moves only one step: a
		/// box above the current value adds one, and any other box removes one. Example:
		/// StrengthTemp 1 and box 3 clicked gives 2, not 3; StrengthTemp 2 and box 2 clicked gives
		/// 1.
		/// </summary>
		private void UpdateStrength(int newVal)
		{
			if (newVal > Faction.StrengthTemp) Faction.StrengthTemp++;
			else Faction.StrengthTemp--;

			// Keeps the value within the 0..3 range of the three boxes. For values already in
			// range the step above never leaves it (3 with box 3 drops to 2). The clamps matter
			// for out-of-range data: 5 with box 3 becomes 4 and is cut to 3, and -2 with box 1
			// becomes -1 and is raised to 0.
			if (Faction.StrengthTemp > 3) Faction.StrengthTemp = 3;
			if (Faction.StrengthTemp < 0) Faction.StrengthTemp = 0;
		}

		/// <summary>
		/// Same one-step rule and 0..3 clamp as UpdateStrength, applied to SizeTemp; for example
		/// SizeTemp 0 with box 2 clicked gives 1, and SizeTemp 3 with box 1 clicked gives 2.
		/// </summary>
		private void UpdateSizeTemp(int newVal)
		{
			if (newVal > Faction.SizeTemp) Faction.SizeTemp++;
			else Faction.SizeTemp--;

			if (Faction.SizeTemp > 3) Faction.SizeTemp = 3;
			if (Faction.SizeTemp < 0) Faction.SizeTemp = 0;
		}

		/// <summary>
		/// Supplied by dependency injection; the only member used is GetMembersOfFaction, which is
		/// called once per render to list the Character rows of this faction.
		/// </summary>
		[Inject]
		private iUSDB DB { get; set; }
		/// <summary>
		/// Parent-supplied notification, raised after name, kind, strength, size and explanation
		/// edits made through the child editors, and after AddMinion.
		/// </summary>
		[Parameter]
		public EventCallback ForceUpdate { get; set; }

		/// <summary>
		/// Adapter handed to child editors so that their own ForceUpdate reaches this component's
		/// parent; an EventCallback with no delegate behind it completes without doing anything.
		/// </summary>
		private async Task ForceUpdateAction() { await ForceUpdate.InvokeAsync(); }

		/// <summary>
		/// Every builder call carries a fixed sequence number that identifies its place in the
		/// source for the framework's diff between renders. Frames inside the loops reuse the same
		/// numbers on every iteration. Keep them literal constants rather than computed values.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			// Faction can still be null when a parent binds the parameter to a null value; in that
			// case only a placeholder div is emitted and no editors or callbacks exist.
			if (Faction!=null)
			{
				// Using Faction as the form's Model gives the child content an EditContext over
				// this object; the context argument itself is never read below.
				__builder.OpenComponent<EditForm>(0);
				__builder.AddAttribute(1, "Model", Faction);
				__builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)((context) => (__builder2) => {
					__builder2.OpenElement(3, "div");
					__builder2.AddAttribute(4, "class", "d-flex");
					__builder2.AddAttribute(5, "b-075fml2wmh");
					__builder2.OpenElement(6, "div");
					__builder2.AddAttribute(7, "class", "FactionColumn");
					__builder2.AddAttribute(8, "b-075fml2wmh");
					__builder2.OpenElement(9, "div");
					__builder2.AddAttribute(10, "class", "MainTittle");
					__builder2.AddAttribute(11, "b-075fml2wmh");
					__builder2.OpenComponent<EditableLabel>(12);
					__builder2.AddAttribute(13, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					__builder2.AddAttribute(14, "BindingValue", Faction.Name);
					// Two-way binding: the child receives the current Name, and on change the
					// inferred callback assigns the new string back into Faction.Name and then
					// re-renders this component. Every editable field and minion cell below uses
					// this same pattern with its own property.
					__builder2.AddAttribute(15, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Name = __value, Faction.Name)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(16, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(17, "div");
					__builder2.AddAttribute(18, "class", "SubTitle d-flex gap-2");
					__builder2.AddAttribute(19, "style", "margin-top:-10px;");
					__builder2.AddAttribute(20, "b-075fml2wmh");
					__builder2.OpenElement(21, "div");
					__builder2.AddAttribute(22, "class", "d-flex gap-2");
					__builder2.AddAttribute(23, "style", "opacity:0.6;");
					__builder2.AddAttribute(24, "b-075fml2wmh");
					__builder2.OpenComponent<EditableLabel>(25);
					__builder2.AddAttribute(26, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					__builder2.AddAttribute(27, "BindingValue", Faction.Kind);
					__builder2.AddAttribute(28, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Kind = __value, Faction.Kind)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(29, "\r\n\t\t\t\t\t\t\t(");
					// Circle is shown read-only, in brackets beside the kind; nothing in this
					// component changes it.
					__builder2.AddContent(30, Faction.Circle.ToString());
					__builder2.AddMarkupContent(31, ")\r\n\t\t\t\t\t\t");
					__builder2.CloseElement();
					__builder2.AddMarkupContent(32, "\r\n\t\t\t\t\t\t");
					__builder2.OpenElement(33, "div");
					__builder2.AddAttribute(34, "style", "cursor:pointer;");
					// A click advances the status through ChangeStatus; because the callback's
					// receiver is this component, it re-renders and the icon chosen below
					// switches.
					__builder2.AddAttribute(35, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ChangeStatus));
					__builder2.AddAttribute(36, "b-075fml2wmh");
					// Icon choice mirrors ChangeStatus: Decaying shows the down icon, Stagnant the
					// equal icon, and Rising or any other value the up icon.
					if (Faction.Status==FactionStatuses.Decaying)
					{
						__builder2.AddMarkupContent(37, "<img src=\"imgs/US/CircleIcon_Down.png\" b-075fml2wmh>");
					}
					else if (Faction.Status==FactionStatuses.Stagnant)
					{
						__builder2.AddMarkupContent(38, "<img src=\"imgs/US/CircleIcon_equal.png\" b-075fml2wmh>");
					}
					else
					{
						__builder2.AddMarkupContent(39, "<img src=\"imgs/US/CircleIcon_Up.png\" b-075fml2wmh>");
					}
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(40, "\r\n\t\t\t\t");
					__builder2.OpenElement(41, "div");
					__builder2.AddAttribute(42, "class", "Entry");
					__builder2.AddAttribute(43, "b-075fml2wmh");
					__builder2.OpenElement(44, "div");
					__builder2.AddAttribute(45, "class", "EntryTitle d-flex align-items-center gap-2");
					__builder2.AddAttribute(46, "b-075fml2wmh");
					__builder2.OpenComponent<Tooltip>(47);
					__builder2.AddAttribute(48, "Text", "1 - desleal o caótico    4 - devotos o organizados");
					__builder2.AddAttribute(49, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
						__builder3.AddContent(50, "Fuerza");
					}
					));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(51, "\r\n\t\t\t\t\t\t");
					__builder2.OpenElement(52, "div");
					__builder2.AddAttribute(53, "class", "SubTitle");
					__builder2.AddAttribute(54, "b-075fml2wmh");
					__builder2.OpenComponent<EditableInt>(55);
					__builder2.AddAttribute(56, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					__builder2.AddAttribute(57, "BindingValue", Faction.Strength);
					// The permanent Strength is edited here, independently of StrengthTemp; no
					// rule ties the two values together in this component.
					__builder2.AddAttribute(58, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Strength = __value, Faction.Strength)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(59, "\r\n\t\t\t\t\t\t");
					__builder2.OpenElement(60, "div");
					__builder2.AddAttribute(61, "class", "d-flex gap-1");
					// Clicks inside the checkbox row neither trigger the browser's default action
					// nor bubble to enclosing elements, so only each checkbox's Clicked callback
					// reacts.
					Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder2, 62, "onclick", true);
					Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder2, 63, "onclick", true);
					__builder2.AddAttribute(64, "b-075fml2wmh");
					__builder2.OpenComponent<RedCheckBox>(65);
					__builder2.AddAttribute(66, "Style", RedCheckBox.Styles.DarkTheme);
					// Box n is drawn checked when StrengthTemp is at least n, so a value of 2
					// fills the first two boxes; clicking box n passes n to UpdateStrength.
					__builder2.AddAttribute(67, "Value", Faction.StrengthTemp > 0);
					__builder2.AddAttribute(68, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateStrength(1)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(69, "\r\n\t\t\t\t\t\t\t");
					__builder2.OpenComponent<RedCheckBox>(70);
					__builder2.AddAttribute(71, "Style", RedCheckBox.Styles.DarkTheme);
					__builder2.AddAttribute(72, "Value", Faction.StrengthTemp > 1);
					__builder2.AddAttribute(73, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateStrength(2)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(74, "\r\n\t\t\t\t\t\t\t");
					__builder2.OpenComponent<RedCheckBox>(75);
					__builder2.AddAttribute(76, "Style", RedCheckBox.Styles.DarkTheme);
					__builder2.AddAttribute(77, "Value", Faction.StrengthTemp > 2);
					__builder2.AddAttribute(78, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateStrength(3)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(79, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(80, "div");
					__builder2.AddAttribute(81, "class", "EntryBody");
					__builder2.AddAttribute(82, "style", "margin-top:-5px;");
					__builder2.AddAttribute(83, "b-075fml2wmh");
					__builder2.OpenComponent<EditableLabel>(84);
					__builder2.AddAttribute(85, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					__builder2.AddAttribute(86, "BindingValue", Faction.StrengthExplanation);
					__builder2.AddAttribute(87, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.StrengthExplanation = __value, Faction.StrengthExplanation)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(88, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(89, "div");
					__builder2.AddAttribute(90, "class", "EntryTitle d-flex align-items-center gap-2");
					__builder2.AddAttribute(91, "b-075fml2wmh");
					__builder2.OpenComponent<Tooltip>(92);
					__builder2.AddAttribute(93, "Text", "1:15+lobos, 2:30+magos, 3:60+hadas, 4:100+conspiranoicos");
					__builder2.AddAttribute(94, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
						__builder3.AddMarkupContent(95, "Tamaño");
					}
					));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(96, "\r\n\t\t\t\t\t\t");
					__builder2.OpenElement(97, "div");
					__builder2.AddAttribute(98, "class", "SubTitle");
					__builder2.AddAttribute(99, "b-075fml2wmh");
					__builder2.OpenComponent<EditableInt>(100);
					__builder2.AddAttribute(253, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					// Size follows the same layout as strength: the permanent value through
					// EditableInt here, the temporary value through the three boxes below.
					__builder2.AddAttribute(101, "BindingValue", Faction.Size);
					__builder2.AddAttribute(254, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Size = __value, Faction.Size)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(102, "\r\n\t\t\t\t\t\t");
					__builder2.OpenElement(103, "div");
					__builder2.AddAttribute(104, "class", "d-flex gap-1");
					Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(__builder2, 105, "onclick", true);
					Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder2, 106, "onclick", true);
					__builder2.AddAttribute(107, "b-075fml2wmh");
					__builder2.OpenComponent<RedCheckBox>(108);
					__builder2.AddAttribute(109, "Style", RedCheckBox.Styles.DarkTheme);
					// Box n is checked when SizeTemp is at least n; for example, SizeTemp 1 fills
					// only the first box.
					__builder2.AddAttribute(110, "Value", Faction.SizeTemp > 0);
					__builder2.AddAttribute(111, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateSizeTemp(1)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(112, "\r\n\t\t\t\t\t\t\t");
					__builder2.OpenComponent<RedCheckBox>(113);
					__builder2.AddAttribute(114, "Style", RedCheckBox.Styles.DarkTheme);
					__builder2.AddAttribute(115, "Value", Faction.SizeTemp > 1);
					__builder2.AddAttribute(116, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateSizeTemp(2)));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(117, "\r\n\t\t\t\t\t\t\t");
					__builder2.OpenComponent<RedCheckBox>(118);
					__builder2.AddAttribute(119, "Style", RedCheckBox.Styles.DarkTheme);
					__builder2.AddAttribute(120, "Value", Faction.SizeTemp > 2);
					__builder2.AddAttribute(121, "Clicked", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => UpdateSizeTemp(3)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(122, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(123, "div");
					__builder2.AddAttribute(124, "class", "EntryBody");
					__builder2.AddAttribute(125, "style", "margin-top:-5px;");
					__builder2.AddAttribute(126, "b-075fml2wmh");
					__builder2.OpenComponent<EditableLabel>(127);
					__builder2.AddAttribute(128, "ForceUpdate", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ForceUpdateAction));
					__builder2.AddAttribute(129, "BindingValue", Faction.SizeExplanation);
					__builder2.AddAttribute(130, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.SizeExplanation = __value, Faction.SizeExplanation)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(131, "\r\n\t\t\t\t");
					__builder2.OpenElement(132, "div");
					__builder2.AddAttribute(133, "class", "Entry");
					__builder2.AddAttribute(134, "b-075fml2wmh");
					__builder2.AddMarkupContent(135, "<div class=\"EntryTitle\" b-075fml2wmh>\r\n\t\t\t\t\t\tTrabajando en...\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t");
					__builder2.OpenElement(136, "div");
					__builder2.AddAttribute(137, "class", "EntryBody");
					__builder2.AddAttribute(138, "b-075fml2wmh");
					// Text areas receive only the value and its setter, so these edits update the
					// Faction but do not raise ForceUpdate to the parent.
					__builder2.OpenComponent<EditableTextArea>(139);
					__builder2.AddAttribute(140, "BindingValue", Faction.CurrentlyWorkingOn);
					__builder2.AddAttribute(141, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.CurrentlyWorkingOn = __value, Faction.CurrentlyWorkingOn)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(142, "\r\n\t\t\t\t");
					__builder2.OpenElement(143, "div");
					__builder2.AddAttribute(144, "class", "Entry");
					__builder2.AddAttribute(145, "b-075fml2wmh");
					__builder2.AddMarkupContent(146, "<div class=\"EntryTitle\" b-075fml2wmh>\r\n\t\t\t\t\t\tDescripción\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t");
					__builder2.OpenElement(147, "div");
					__builder2.AddAttribute(148, "class", "EntryBody");
					__builder2.AddAttribute(149, "b-075fml2wmh");
					__builder2.OpenComponent<EditableTextArea>(150);
					__builder2.AddAttribute(151, "BindingValue", Faction.Description);
					__builder2.AddAttribute(152, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Description = __value, Faction.Description)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(153, "\r\n\t\t\t\t");
					__builder2.OpenElement(154, "div");
					__builder2.AddAttribute(155, "class", "Entry");
					__builder2.AddAttribute(156, "b-075fml2wmh");
					__builder2.AddMarkupContent(157, "<div class=\"EntryTitle\" b-075fml2wmh>\r\n\t\t\t\t\t\tAssets\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t");
					__builder2.OpenElement(158, "div");
					__builder2.AddAttribute(159, "class", "EntryBody");
					__builder2.AddAttribute(160, "b-075fml2wmh");
					__builder2.OpenComponent<EditableTextArea>(161);
					__builder2.AddAttribute(162, "BindingValue", Faction.Assets);
					__builder2.AddAttribute(163, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.Assets = __value, Faction.Assets)));
					__builder2.CloseComponent();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(164, "\r\n\t\t\t\t");
					__builder2.OpenElement(165, "div");
					__builder2.AddAttribute(166, "class", "Entry");
					__builder2.AddAttribute(167, "b-075fml2wmh");
					__builder2.OpenElement(168, "div");
					__builder2.AddAttribute(169, "class", "EntryTitle");
					// Clicking this title shows or hides the master seeds editor rendered just
					// below it.
					__builder2.AddAttribute(170, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToogleMasterSeeds));
					__builder2.AddAttribute(171, "b-075fml2wmh");
					__builder2.AddMarkupContent(172, "\r\n\t\t\t\t\t\tMaster seeds\r\n\t\t\t\t\t");
					__builder2.CloseElement();
					// When hidden, the editor is left out of the tree entirely; the MasterSeeds
					// value remains in the Faction unchanged.
					if (ShowMasterSeeds)
					{
						__builder2.OpenElement(173, "div");
						__builder2.AddAttribute(174, "class", "EntryBody");
						__builder2.AddAttribute(175, "b-075fml2wmh");
						__builder2.OpenComponent<EditableTextArea>(176);
						__builder2.AddAttribute(177, "BindingValue", Faction.MasterSeeds);
						__builder2.AddAttribute(178, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Faction.MasterSeeds = __value, Faction.MasterSeeds)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
					}
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(179, "\r\n\t\t\t");
					__builder2.OpenElement(180, "div");
					__builder2.AddAttribute(181, "class", "FactionColumn");
					__builder2.AddAttribute(182, "b-075fml2wmh");
					__builder2.OpenElement(183, "div");
					__builder2.AddAttribute(184, "class", "Entry");
					__builder2.AddAttribute(185, "b-075fml2wmh");
					__builder2.OpenElement(186, "div");
					__builder2.AddAttribute(187, "class", "EntryTitle");
					// Uses the same handler as the Master seeds title, so a click here also shows
					// or hides the master seeds section.
					__builder2.AddAttribute(188, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToogleMasterSeeds));
					__builder2.AddAttribute(189, "b-075fml2wmh");
					__builder2.AddMarkupContent(190, "\r\n\t\t\t\t\t\tMinions\r\n\t\t\t\t\t");
					__builder2.CloseElement();
					__builder2.AddMarkupContent(191, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(192, "table");
					__builder2.AddAttribute(193, "class", "minionTable");
					__builder2.AddAttribute(194, "b-075fml2wmh");
					__builder2.OpenElement(195, "tbody");
					__builder2.AddAttribute(196, "b-075fml2wmh");
					// Header row has three cells; rows from Faction.Minions add a fourth cell
					// holding the delete icon.
					__builder2.AddMarkupContent(197, "<tr b-075fml2wmh><td b-075fml2wmh>Nombre</td>\r\n\t\t\t\t\t\t\t\t<td b-075fml2wmh>Tick</td>\r\n\t\t\t\t\t\t\t\t<td b-075fml2wmh>Actualmente...</td></tr>");
					// Queried again on every render, so the rows reflect whatever the service
					// returns at that moment. Edits in these rows write into the returned
					// Character objects. These rows have no delete icon.
					foreach (Character min in DB.GetMembersOfFaction(Faction))
					{
						__builder2.OpenElement(198, "tr");
						__builder2.AddAttribute(199, "b-075fml2wmh");
						__builder2.OpenElement(200, "td");
						__builder2.AddAttribute(201, "b-075fml2wmh");
						__builder2.OpenComponent<EditableLabel>(202);
						__builder2.AddAttribute(203, "BindingValue", min.Name);
						// Each iteration has its own min variable, so the setter lambdas of a row
						// write into that row's Character and not the last one enumerated.
						__builder2.AddAttribute(204, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => min.Name = __value, min.Name)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(205, "\r\n\t\t\t\t\t\t\t\t\t");
						__builder2.OpenElement(206, "td");
						__builder2.AddAttribute(207, "b-075fml2wmh");
						__builder2.OpenComponent<EditableLabel>(208);
						__builder2.AddAttribute(209, "BindingValue", min.Tick);
						__builder2.AddAttribute(210, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => min.Tick = __value, min.Tick)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(211, "\r\n\t\t\t\t\t\t\t\t\t");
						__builder2.OpenElement(212, "td");
						__builder2.AddAttribute(213, "b-075fml2wmh");
						__builder2.OpenComponent<EditableTextArea>(214);
						__builder2.AddAttribute(215, "BindingValue", min.CurrentGoal);
						__builder2.AddAttribute(216, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => min.CurrentGoal = __value, min.CurrentGoal)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.CloseElement();
					}
					// The faction's own minions follow the DB members in the same table, after
					// them and in list order.
					foreach (Minion minion in Faction.Minions)
					{
						__builder2.OpenElement(217, "tr");
						__builder2.AddAttribute(218, "b-075fml2wmh");
						__builder2.OpenElement(219, "td");
						__builder2.AddAttribute(220, "b-075fml2wmh");
						__builder2.OpenComponent<EditableLabel>(221);
						__builder2.AddAttribute(222, "BindingValue", minion.Name);
						__builder2.AddAttribute(223, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => minion.Name = __value, minion.Name)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(224, "\r\n\t\t\t\t\t\t\t\t\t");
						__builder2.OpenElement(225, "td");
						__builder2.AddAttribute(226, "b-075fml2wmh");
						__builder2.OpenComponent<EditableLabel>(227);
						__builder2.AddAttribute(228, "BindingValue", minion.Tick);
						__builder2.AddAttribute(229, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => minion.Tick = __value, minion.Tick)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(230, "\r\n\t\t\t\t\t\t\t\t\t");
						__builder2.OpenElement(231, "td");
						__builder2.AddAttribute(232, "b-075fml2wmh");
						__builder2.OpenComponent<EditableTextArea>(233);
						__builder2.AddAttribute(234, "BindingValue", minion.CurrentGoal);
						__builder2.AddAttribute(235, "BindingValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => minion.CurrentGoal = __value, minion.CurrentGoal)));
						__builder2.CloseComponent();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(236, "\r\n\t\t\t\t\t\t\t\t\t");
						__builder2.OpenElement(237, "td");
						__builder2.AddAttribute(238, "b-075fml2wmh");
						__builder2.OpenElement(239, "img");
						__builder2.AddAttribute(240, "class", "MinionDeletebutton");
						__builder2.AddAttribute(241, "src", "imgs/US/CloseWhite.svg");
						// The lambda captures this iteration's minion, so the icon removes exactly
						// the object shown in its row.
						__builder2.AddAttribute(242, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RemoveMinion(minion)));
						__builder2.AddAttribute(243, "b-075fml2wmh");
						__builder2.CloseElement();
						__builder2.CloseElement();
						__builder2.CloseElement();
					}
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.AddMarkupContent(244, "\r\n\t\t\t\t\t");
					__builder2.OpenElement(245, "div");
					__builder2.AddAttribute(246, "class", "AddMinionButton");
					__builder2.AddAttribute(247, "b-075fml2wmh");
					__builder2.OpenElement(248, "div");
					// Adds a minion with default texts; see AddMinion for the order of the list
					// change and the parent notification.
					__builder2.AddAttribute(249, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddMinion));
					__builder2.AddAttribute(250, "b-075fml2wmh");
					__builder2.AddMarkupContent(251, "\r\n\t\t\t\t\t\t\tAñadir Minion\r\n\t\t\t\t\t\t");
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.CloseElement();
					__builder2.CloseElement();
				}
				));
				__builder.CloseComponent();
			}
			else
			{
				// Placeholder shown instead of the form when Faction is null.
				__builder.AddMarkupContent(252, "<div b-075fml2wmh>\r\n\t\twas null\r\n\t</div>");
			}
		}

		/// <summary>
		/// Appends a Minion with placeholder texts and then notifies the parent. The click
		/// callback's receiver is this component, so it also re-renders and shows the new row with
		/// its delete icon.
		/// </summary>
		private async Task AddMinion()
		{
			Faction.Minions.Add(new USCharacterSupport.Minion()
			{
				Name = "nombre",
				Tick = "tick",
				CurrentGoal = "..."
			});
			// Awaited after the Add, so the parent is notified only once the list already contains
			// the new minion.
			await ForceUpdate.InvokeAsync();
		}
	}
}
