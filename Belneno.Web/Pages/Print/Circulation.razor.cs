/*
 * Loads the circulation view model for the current print media once during initialization, using a
 * request built from the page, and takes its initial visibility from the model's
 * IsHiddenByDefault. ShowForced lets the page reveal content that the model hid by default, and
 * isLoading stays true until the first load has finished.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace Belneno.Web.Pages.Print
{
    [Authorize]
    [Layout(typeof(OverviewLayout))]
    [Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/circulation")]
    [Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/circulation")]
    [Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/circulation")]
    [Route("/{BasePlatform}/{BaseName}/free/{MediaName}/circulation")]
    public partial class Circulation : PageComponent
    {
        bool isHidden = false;

        bool isLoading = true;

        [Inject]
        public ICommonService CommonService { get; set; }

        [Parameter]
        public string BasePlatform { get; set; }

        [Parameter]
        public string BaseName { get; set; }

        [Parameter]
        public string MediaName { get; set; }

        CirculationVM model = new CirculationVM();
        OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

        protected override async Task OnInitializedAsync()
        {
            bodyRequest = CreatePageBodyRequest();

            await LoadData();

            isLoading = false;
        }

        async Task LoadData()
        {
            // While debugging, exceptions are not caught so they surface directly. Otherwise they
            // are reported through the layout and the previous model stays.
            if (IsDebugging)
            {
                model = await CommonService.GetCirculationBody<CirculationVM>(bodyRequest);
                isHidden = model.IsHiddenByDefault;
            } else
            {
                try
                {
                    model = await CommonService.GetCirculationBody<CirculationVM>(bodyRequest);
                    isHidden = model.IsHiddenByDefault;
                }
                catch (Exception exception)
                {
                    await Layout.AddErrorMessage(exception);
                }
            }

        }

        /// <summary>
        /// Clears the hidden flag without calling StateHasChanged, so the change shows only when
        /// Blazor re-renders, as it does after a UI event handler.
        /// </summary>
        public void ShowForced()
        {
            isHidden = false;
        }
    }
}
