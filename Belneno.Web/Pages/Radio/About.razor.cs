/*
 * Renders a fixed information page at /radio-about inside the radio contents layout. The page is
 * one block of Swedish text on how national radio listening is measured with a worn meter panel
 * and how local radio is measured through telephone interviews, with a link to the weekly /radio
 * table. It holds no state, takes no parameters and calls no services, so every render produces
 * the same output.
 */
#pragma warning disable 1591
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages.Radio
{
    /// <summary>
    /// In ASP.NET Core authorization AllowAnonymous takes precedence over Authorize, so this page
    /// opens without signing in. The route and layout attributes decide the URL and the surrounding
    /// shell.
    /// </summary>
    [Authorize]
    [AllowAnonymous]
    [Route("/radio-about")]
    [Layout(typeof(Belneno.Web.Shared.RadioContentsLayout))]
    public class RadioAbout : ComponentBase
    {
        #pragma warning disable 1998
                /// <summary>
                /// Emits the whole page as one markup frame at sequence 0. Because the string is
                /// constant, the renderer's diff finds nothing to update after the first render, so
                /// text edits belong inside the literal itself.
                /// </summary>
                protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
                {
                    // The embedded link targets /radio, the route of the Radio page, and target
                    // _self keeps it in the same tab. The \r\n sequences are whitespace carried
                    // over from the markup and do not change the layout.
                    __builder.AddMarkupContent(0, "<div class=\"overview-content d-flex justify-content-between\"><div class=\"overview-content--main width-63\"><div class=\"card--large card-light pod--page mt-5 mr-3 mb-5 ml-3\"><div class=\"card--large-content\"><h1>Om Radiolyssning</h1>\r\n                <p><strong>Hur går mätningen till?</strong></p>\r\n                <p>Lyssnandet på <strong>nationell radio</strong> mäts sedan 2013 genom att vi minut för minut, dag efter dag följer radiolyssnandet hos en representativ panel av 1550 dagligen rapporterande svenskar i åldern 12-79 år, hemma och på arbete, i skola och bil, på gym och restaurant.</p>\r\n                <p>Panellisterna bär på en liten mätare som automatiskt registrerar koder i ljudet från olika radiokanaler. Mätaren med namnet RateOnAir kopplar varje natt upp sig mot mobilnätet och överför data så vi varje dag vet exakt storlek och sammansättning av publik för olika radioprogram och kanaler vid olika tidpunkter.</p>\r\n                <p>Mätningen är tekniskt sett mycket avancerad och får bättre precision ju större panel man har. Panelen fördelas regionalt över Stockholm, Göteborg, Malmö, Östergötland och resten av landet. De fyra första regionerna har tillräckligt stor panel för att vi ska kunna redovisa dessa lokala områden direkt utifrån panelen. Lyssnarsiffror levereras dagligen till radiomarknadens aktörer. Du kan själv följa de största radiokanalernas utveckling, vecka för vecka <a href=\"/radio\" target=\"_self\">här</a>.</p>\r\n                <p>Lyssnandet på <strong>lokalradio i 25 lokala P4- och kommersiella områden</strong> mäts via 30 000 telefonintervjuer årligen (s.k. CATI- Computer Aided Telephone Interview). Det lokala radiolyssnandet kartläggs på 5-minutersnivå. Lyssnandet på lokal radio bygger på hjälpt erinran där de intervjuade ledsagas genom gårdagens potentiella radiolyssnarsituationer. Kartläggningen omfattar förutom vad man lyssnar på för radiostation/radiokanal även om man lyssnar via FM eller webb, med eller utan hörlurar och på vilken plats (hemma, arbete, bil, annan plats). De lokala lyssnarsiffrorna från CATI levereras kvartalsvis till radiomarknadens aktörer. De baseras på rullande helårsdata.</p>\r\n                <p>I de lokala undersökningen så frågar vi om samtliga Sveriges Radios kanaler och samtliga kommersiella radiostationer. I undersökningarna ingår i dagsläget även ett tiotal närradiostationer.</p>\r\n                <p>Våra mätningar av radiolyssnande och annan ljudkonsumtion utvecklas hela tiden för att hålla jämna steg med nya lyssnarvanor och ljudlandskapets transformationer. I takt med att den svenska radiomarknadens behov förändras kommer mätningen av podcasts och annan on demand radio och audio integreras i den svenska radiovalutan. När behovet finns skapar vi lösningen och utvidgar valutan.</p>\r\n                <p>Hör av dig så berättar vi mer!</p></div></div></div></div>");
                }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
