/*
 * Razor page for the grid routes that loads a GridVM from the common service, using a request
 * built by the base page, and shows a loading state while it waits. It loads once on first start
 * and again after each navigation to a grid path, by subscribing to LocationChanged in
 * OnInitialized and unsubscribing in Dispose. When the result holds exactly one grid item, it
 * navigates straight to that item's link.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Shared;
using Belneno.Web.Services;
using Belneno.Shared.Models.Requests;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages
{
	[Authorize]
	[Layout(typeof(OverviewLayout))]
	[Route("/{BasePlatform}/{BaseName}/brand-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/medias-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/mobile-app-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/mobileapp-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/mobile-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/desktop-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/daily-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/magazine-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/total-digital-grid/{MediaName}/{Area}")]
	[Route("/{BasePlatform}/{BaseName}/free-grid/{MediaName}/{Area}")]
	public partial class Grid : PageComponent, IDisposable
	{
		/// <summary>
		/// Starts true, so the card is not hidden before the first load finishes.
		/// </summary>
		bool isLoading = true;
		/// <summary>
		/// Starts as an empty GridVM, so the page has a non-null model before loading; a failed
		/// load keeps the previous model.
		/// </summary>
		GridVM model = new GridVM();

		[Inject]
		public ICommonService CommonService { get; set; }

		// Parameters
		[Parameter]
		public string BasePlatform { get; set; }

		[Parameter]
		public string BaseName { get; set; }

		[Parameter]
		public string MediaName { get; set; }

		[Parameter]
		public string Area { get; set; }

		protected override void OnInitialized()
		{
			// Blazor can reuse this instance when only route values change, so reloads are driven
			// from this event.
			NavigationManager.LocationChanged += LocationChanged;
			base.OnInitialized();
		}

		protected override async Task OnInitializedAsync()
		{
			await LoadData();
			isLoading = false;
		}

		protected async void LocationChanged(object sender, LocationChangedEventArgs e)
		{
			// Navigations to paths that fail this check do not trigger a reload.
			if (!NavigationManager.PathAtContains(2, "-grid"))
				return;

			isLoading = true;
			// An event handler is not a lifecycle callback, so a render must be requested
			// explicitly.
			StateHasChanged();

			await LoadData();

			isLoading = false;
			StateHasChanged();
		}

		async Task LoadData()
		{
			// While debugging, exceptions propagate; otherwise they are reported through the
			// layout.
			if (IsDebugging)
				model = await CommonService.GetGridVM(BodyRequest);
			else
			{
				try
				{
					model = await CommonService.GetGridVM(BodyRequest);
				}
				catch (Exception ex)
				{
					await Layout.AddErrorMessage(ex);
				}
			}

			/* Lättilläggning 211202: Om listan endast har ett(1) objekt så innehåller den
             * en förmedia som ska föras vidare direkt. */
			if (model.AnyGridItems)
			{
				switch (model.GridItems.Count)
				{
					case 1:
						NavigationManager.NavigateTo(model.GridItems.First().Href, false);
						break;
				}
			}
		}

		// Request to base class for data.
		OverviewBodyRequest BodyRequest => CreatePageBodyRequest();

		/// <summary>
		/// Hidden only after loading has finished with no items.
		/// </summary>
		bool IsGridCardHidden => (!isLoading && model.AnyGridItems == false);

		public void Dispose()
		{
			NavigationManager.LocationChanged -= LocationChanged;
		}
	}
}
