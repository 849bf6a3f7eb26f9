/*
 * Renders a light, large card titled Information that lists the model's comments, one row per
 * item, with the item's period shown as a label followed by its text. The card's Hidden flag is
 * the inverse of Model.AnyInformation. The list goes to a Loop component together with a per-item
 * template.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.Partials;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class InfoCommentPartial : ComponentBase
    {
        [Parameter]
        public InfoCommentPartialModel Model { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Size", Size.Large);
            builder.AddAttribute(2, "Background", Background.Light);
            builder.AddAttribute(3, "Class", "mt-5 mr-3 ml-3");
            // Model has no default value and is read here without a null check, so the parent must
            // supply it before the first render or this line throws.
            builder.AddAttribute(4, "Hidden", !Model.AnyInformation);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(6);
                card.AddAttribute(7, "ChildContent", (RenderFragment)(header => header.AddContent(0, "Information")));
                card.CloseComponent();
                card.OpenComponent<CardBody>(8);
                card.AddAttribute(9, "ChildContent", (RenderFragment)(body =>
                {
                    body.OpenComponent<Loop<InfoComment>>(0);
                    body.AddAttribute(1, "Items", (IEnumerable<InfoComment>)Model.Informations);
                    // The template receives each InfoComment and returns a fragment whose sequence
                    // numbers restart at 0. The literal space keeps the period label and the text
                    // apart in the output.
                    body.AddAttribute(2, "ChildContent", (RenderFragment<InfoComment>)(item => row =>
                    {
                        row.OpenElement(0, "div");
                        row.AddAttribute(1, "class", "card--large-row");
                        row.OpenElement(2, "span");
                        row.AddAttribute(3, "class", "label");
                        row.AddContent(4, item.Period);
                        row.CloseElement();
                        row.AddContent(5, " ");
                        row.AddContent(6, item.Text);
                        row.CloseElement();
                    }));
                    body.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
