/*
 * Serves a static, Swedish-language page of radio audience measurement definitions at the
 * /radio-definitions route, shown inside the RadioContentsLayout. The component has no parameters,
 * state or lifecycle logic. Its only work is handing one constant HTML string to the render tree,
 * so every render produces identical output and any content change means editing that string.
 */
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace Belneno.Web.Pages.Radio;

/// <summary>
/// ASP.NET Core authorization lets AllowAnonymous take precedence over Authorize, so with both
/// attributes present the page is reachable without signing in; removing AllowAnonymous would make
/// it require an authenticated user.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(RadioContentsLayout))]
[Route("/radio-definitions")]
public class RadioDefinitions : ComponentBase
{
    /// <summary>
    /// A raw string literal, so the quotes inside the HTML need no escaping and the common leading
    /// whitespace up to the closing delimiter's column is stripped. The text, including the
    /// population figures listed per period, is written straight into the page, so updating figures
    /// or wording happens only here.
    /// </summary>
    private const string Markup = """
        <div class="overview-content d-flex justify-content-between"><div class="overview-content--main width-63"><div class="card--large card-light pod--page mt-5 mr-3 mb-5 ml-3"><div class="card--large-content"><h1>Definitioner</h1>
                        <p>
                            Radiolyssning mäts och registreras på minutnivå. Enskilda minuter är basen för marknadsandelar och lyssnartid. För att definieras som radiolyssnare generellt eller i relation till en specifik radiokanal alternativt till ett enskilt radioprogram krävs sedan år 2023 minst en minut lyssning på en radiokanal. År 2013-2022 var motsvarande räckviddströskel minst tre sammanhängande minuter för daglig räckvidd och veckoräckvidd. Daglig räckvidd påverkar även måttet Lyssnartid lyssnare som är den genomsnittliga lyssnartiden bland de som lyssnat på radio, en kanal eller på ett program.
                        </p>
                        <p>
                            Radio Total samlar radiolyssnandet via FM, webb och DAB på näst intill samtliga radiokanaler som de tre största svenska radiooperatörerna - Sveriges Radio, Bauer Media och Viaplay Group - sänder. Sveriges Radio Total samlar lyssnandet på P1, P2, P3, P4 och ”Sveriges Radio övrigt”. Bauer Media Total samlar lyssnandet på Mix Megapol, NRJ, Rockklassiker och ”Bauer Media övrigt”. Viaplay Group Total samlar lyssnandet på RIX FM, STAR FM och ”Viaplay Group övrigt”. Kommersiell Radio Total samlar Bauer Media Total och Viaplay Group Total.
                        </p>

                        <strong>DEFINITIONER:</strong>
                        <h3>DAGLIG RÄCKVIDD (TUSENTAL OCH PROCENT)</h3>
                        <p>Daglig räckvidd anger andelen lyssnare som en genomsnittlig dag har lyssnat på en radiokanal. Måttet anges i procent och tusental av befolkningen.</p>
                        <h3>LYSSNARTID LYSSNARE (I MINUTER)</h3>
                        <p>Lyssnartiden (lyssnare) anger den genomsnittliga dagliga lyssnartid en specifik radiokanals lyssnare lägger på denna radiokanal. Måttet anges i minuter.</p>
                        <h3>LYSSNARTID ALLA (I MINUTER)</h3>
                        <p>Lyssnartiden (alla) anger den genomsnittliga dagliga lyssnartiden för den svenska befolkningen. Måttet anges i minuter.</p>
                        <h3>VECKORÄCKVIDD (I PROCENT)</h3>
                        <p>Veckoräckvidd anger andelen lyssnare som en genomsnittlig vecka har lyssnat på en radiokanal. Måttet anges i procent av befolkningen.</p>
                        <h3>MARKNADSANDEL (I PROCENT)</h3>
                        <p>Marknadsandel anger en radiokanals andel av den totala lyssnartiden. Måttet anges i procent.</p>
                        <h3>MARKNADSANDEL KR (I PROCENT)</h3>
                        <p>Marknadsandel (Kommersiell Radio) anger en kommersiell lokalradiokanals andel av den totala lyssnartid som läggs på kommersiell lokalradio (KR). Måttet anges i procent.</p>

                        <h3>UNIVERSUMTAL</h3>
                        <p>Universumtal för befolkningen 12-79 år är följande för olika datumspann:</p>
                        <p>2023-07-01 - till nuvarande datum = 8 491 000</p>
                        <p>2022-07-01 och 2023-06-30 = 8 427 000</p>
                        <p>2021-07-01 och 2022-06-30 = 8 366 000</p>
                        <p>2020-07-02 och 2021-06-30 = 8 317 000</p>
                        <p>2019-07-01 och 2020-06-30 = 8 241 000</p>
                        <p>2018-08-01 och 2019-06-30 = 8 155 000</p>
                        <p>2017-07-01 och 2018-07-31 = 8 060 000</p>
                        <p>2016-07-01 och 2017-06-30 = 7 951 000</p>
                        <p>2015-07-01 och 2016-06-30 = 7 874 000</p>
                        <p>2014-07-01 och 2015-06-30 = 7 799 000</p></div></div></div></div>
        """;

    /// <summary>
    /// Overrides the render tree directly in C# instead of using a .razor template, and emits a
    /// single frame.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AddMarkupContent inserts the string as raw HTML rather than encoded text, so it must
        // stay well-formed markup. Sequence number 0 is fixed because this is the only frame, and
        // Blazor's diffing relies on sequence numbers staying constant between renders.
        builder.AddMarkupContent(0, Markup);
    }
}
