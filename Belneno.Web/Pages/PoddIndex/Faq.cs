/*
 * Renders a fixed, Swedish-language FAQ page for the podcast index section, covering how podcasts
 * and platforms connect, pricing tiers, measurement terminology and data export. The component has
 * no parameters, fields or injected services, so all of its output is one block of prebuilt HTML
 * emitted from BuildRenderTree. The route attribute makes the router serve it at /poddindex/faq,
 * and the layout attribute places that HTML inside PodOverviewLayout. The markup has two columns:
 * a main card with the questions and a terminology table, and an aside listing three news teasers.
 */
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// Both authorization attributes are applied. Under ASP.NET Core's standard authorization handling,
/// [AllowAnonymous] overrides [Authorize], so visitors who are not signed in can open this page.
/// Removing [AllowAnonymous] would make the page require an authenticated user. Removing
/// [Authorize] alone would leave anonymous access unchanged. The [Layout] attribute means the
/// router renders PodOverviewLayout and passes this component in as that layout's body, so this
/// markup never renders without the layout's surrounding chrome.
/// </summary>
[Authorize]
[AllowAnonymous]
[Route("/poddindex/faq")]
[Layout(typeof(PodOverviewLayout))]
public class Faq : PageComponent
{
    /// <summary>
    /// Builds the page by appending one markup frame and nothing else. The override does not call
    /// the base implementation, so this method's output is only the static HTML below. The method
    /// reads no parameters or state, so each render produces an identical tree. Any dynamic
    /// content, such as live lists of connected platforms or prices, would need fields or
    /// parameters and separate builder calls with their own sequence numbers, in place of the text
    /// embedded in the string.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence number 0 identifies this single frame for Blazor's diffing. Because the frame
        // and its string are the same on every render, a re-render finds no difference and leaves
        // the DOM untouched. The string is inserted as raw HTML without encoding, so an edit must
        // keep the tags balanced, including the nested divs that close both columns. Inside this
        // verbatim string, each attribute quote is written as a doubled quote. Relative links and
        // image paths resolve against the app's base address, and the export section lists the
        // dataset column names beside their Swedish labels.
        __builder.AddMarkupContent(0, @"<div class=""overview-content d-flex justify-content-between""><div class=""overview-content--main width-63""><div class=""card--large card-light pod--page mt-5 mr-3 mb-5 ml-3""><div class=""card--large-content""><h1>FAQ</h1>
                
                <h2>Vanliga frågor och svar</h2>
                <p><strong>Hur ansluter jag min podd till Poddindex?</strong></p>
                <p>För att ansluta en enskild podd behöver vi reda ut genom vilken distributionsplattform som podden sänds. Ett flertal distributionsplattformar är redan anslutna och genom dessa kan din podd skickas och publiceras.</p>
                <p>Är ni en distributionsplattform eller utgivare, läs mer om anslutning till Poddindex <a href=""/poddindex/about"">här</a>.</p>

                <p><strong>Genom vilka distributionsplattformar kan man få sin podd publicerad i Poddindex?</strong></p>
                <p>För tillfället Bauer Media/Podplay, Acast, Podspace och Sveriges Radio.</p>

                <p><strong>Min podd finns hos en certifierad plattform, men varför syns den inte i Poddindex?</strong></p>
                <p>Det kan bero på två olika saker. Dels har vissa distributionsplattformar som har genomgått certifiering för att publicera poddata på Poddindex en medieräckviddsgräns i sin publicering vilket gör att mindre poddar inte publiceras på Poddindex per automatik.</p>
                <p>Dels kan det vara så att du använder dig av en setup hos Distributionsplattformen som inte är en del av det certifierade systemet hos dem, vilket innebär att podden inte kan inkluderas i deras dataleverans till Poddindex.</p>
                <p>Kontakta den distributionsplattform du använder dig av för att reda ut detta.</p>

                <p><strong>Min podd finns hos Acast men varför syns den inte i Poddindex?</strong></p>
                <p>Det kan bero på att podden ligger på Acast Open (Starter, Influencer, Ace-paketen), det innebär att podden inte publiceras per automatik på Poddindex. De poddar som är anslutna till Acast Pro Service, och därmed har större access till analytics i Acasts plattform, har genomgått certifiering för att publiceras i Poddindex.</p>

                <p><strong>Min podd finns i Poddindex men varför framgår inte vem som är utgivare i listan?</strong></p>
                <p>
                    Utgivare/medier och produktionsbolag som ger ut podcasts genom någon av de redan anslutna distributionsplattformarna kan ansluta som Publicist. De får då sitt varumärke exponerat i listan och en egen samlingssida med de podcasts som hör till bolaget. <a href=""mailto:driftansvarig@analys.example"">Kontakta Jaltedex</a> för att ansluta.
                </p>
                <ul><li>Liten publicist med 1-9 podcasts i Poddindex; 6 995 SEK per kvartal.</li>
                    <li>Stor publicist med 10 eller fler podcasts i Poddindex; 9 995 SEK per kvartal.</li></ul>

                <p><strong>Min podd finns i Poddindex men fel utgivare anges på poddens egna sida i Poddindex, hur ändras det?</strong></p>
                <p>Utgivare/medier som ger ut podcasts genom någon av de redan anslutna distributionsplattformarna behöver säkerställa att avsändare och copyright-informationen i sin RSS för podden är korrekt ifylld och uppdaterad. Ta kontakt med den distributionsplattform som podden hanteras genom.</p>

                <p><strong>Vilka Publicister/Utgivare/Produktionsbolag är anslutna?</strong></p>
                <ul><li>Bonnier News</li>
                    <li>Ek & Borg</li>
                    <li>Make Sense Media</li>
                    <li>Panc Media</li>
                    <li>Perfect Day Media</li>
                    <li>Polpo play</li>
                    <li>Schibsted</li></ul>

                <p><strong>Vilka format ska logotyper ha för exponering på Poddindex?</strong></p>
                <p>Vi önskar få tre logotyper med transparent bakgrund, gärna i svart text: 1920x1080 px, 365x40 px och 249x40 px.</p>

                <p><strong>Vad kostar det att ansluta till Poddindex?</strong></p>
                <p>Som distributionsplattform beror det på storlek, mätt i teknisk medieräckvidd med start på 27 000 SEK per kvartal. En liten aktör har under 100 000 i teknisk medieräckvidd/vecka, Mellanstor aktör har teknisk medieräckvidd 100 000-500 000 per vecka och Stor aktör ligger således över 500 000 per vecka.</p>
                <p>Som enskild podd kan vi i dagsläget inte erbjuda anslutning, certifieringen som krävs för anslutning gäller den distributionsplattform man använder för sin podcast.</p>
                <p>Som utgivare/medie/produktionsbolag, som ger ut podcasts genom någon av de anslutna distributionsplattformarna, ansluter man som Publicist och får sitt varumärke exponerat mot en kostnad på antingen 6 995 SEK per kvartal eller 9 995 SEK per kvartal, beroende på antal poddar.</p>

                <p><strong>Hur kommer jag i kontakt med en ansluten distributionsplattform?</strong></p>
                <ul><li>Bauer Media: <a href=""https://bauermedia.se/skapa-ljud/"">https://bauermedia.se/skapa-ljud/</a></li>
                    <li>Acast: <a href=""mailto:contentse@acast.com"">contentse@acast.com</a></li>
                    <li>Podspace: <a href=""mailto:support@pod.space"">support@pod.space</a></li></ul>

                <p><strong>Vem kontaktas för frågor och anslutning?</strong></p>
                <p>För frågor gällande publicerade trafiktal, hur du blir kund, drift, generellt och fakturafrågor: driftansvarig på Poddindex Eva Lind, Jaltedex Media Audit: <a href=""mailto:driftansvarig@analys.example"">driftansvarig@analys.example</a>.</p>
                <p>Poddindex ägs och drivs av Jaltedex Media Sweden AB.</p>

                <p><strong>Varför har Podcastlyssnande olika mättekniska begrepp?</strong></p>
                <p>
                    Podcastlyssningen är fragmenterad över olika plattformar, men mätningen (IAB Podcast Measurement Technical Guidelines) är densamma oavsett platform, 
                    enhet och konsumtionssätt. Mätningen inkluderar alltså Apple, Spotify och andra spelare som spelar upp podcasts. För tydlighet ska dock nämnas att 
                    Youtube inte inkluderas, då plattformen i nuläget inte har stöd för den teknik som möjliggör detta (’rss passthrough’ och ’server side ad insertion’). 
                    Spotify har stöd för detta och inkluderas därmed i lyssningen. Däremot har Spotify inte anslutit sig till Poddindex med de podcasts som de själva publicerar.
                </p>
                <p>
                    Olika begrepp används synonymt, på Poddindex redovisas teknisk medieräckvidd och starter/nedladdningar. Dessa mått är tydligt definierade inom IAB Podcast 
                    Measurement Technical Guidelines men förekommer i olika varianter inom branschen. Det gäller såväl publikmätning som annonsmätning. Poddindex har en viktig 
                    roll i att koordinera detta, men alla podcastaktörer liksom mediebyråer har ett ansvar i att terminologin efterlevs i konsekvent kommunikation. För att 
                    tydliggöra detta har vi gjort en tabell med begrepp, där mättekniska begrepp på Poddindex ofta benämns som något annat inom branschen, som dessutom också 
                    berörs av översättningar mellan engelska och svenska.
                </p>

                <p><table class=""table table-bordered table-striped"" style=""text-align:left;""><thead><tr><td>Mätning Poddindex (SE)</td>
                                <td>Branschtermer (SE)</td>
                                <td>Mätning IAB Tech Lab (ENG)</td>
                                <td>Branschtermer (ENG)</td></tr></thead>
                        <tbody><tr><td>Teknisk Medieräckvidd</td>
                                <td>Räckvidd, Lyssnare, Unika lyssnare</td>
                                <td>Listeners</td>
                                <td>Reach, Listeners, Unique listeners, Unique users</td></tr>
                            <tr><td>Teknisk annonsräckvidd</td>
                                <td>Räckvidd, Lyssnare, Unika lyssnare</td>
                                <td>Listeners</td>
                                <td>Reach, Listeners, Unique listeners, Unique users</td></tr>
                            <tr><td>Starter/Nedladdningar</td>
                                <td>Lyssningar, starter, nedladdningar</td>
                                <td>Downloads</td>
                                <td>Listens, Downloads, streams, starts</td></tr>
                            <tr><td>Impressions</td>
                                <td>Impressions, kontakter</td>
                                <td>Ad delivered</td>
                                <td>Impressions</td></tr></tbody></table></p>

                <p><strong>Varför är inte ”Senaste avsnitten” på podcastsidorna uppdaterad?</strong></p>
                <p>
                    Det förekommer att uppgifter om de senaste avsnitten på de enskilda poddarnas sidor i Poddindex inte är uppdaterade eller helt korrekta. Denna information hämtas 
                    genom RSS-feederna som är publika. Att det saknas information om ett släppt ett avsnitt ett visst datum kan bero på att podden släpper nya avsnitt, eller specifikt
                    avsnitt, i icke öppna kanaler innan avsnittet går ut publikt och rapporteras in till Poddindex. Det är vanligt förekommande att eftersläpp av poddavsnitt påverkar
                    veckosiffrorna.
                </p>

                <p><strong>Vad är Belneno?</strong></p>
                <p>Belneno är en plattform som ägs av Jaltedex Media i vilken Poddindex finns representerad sedan hösten 2022. All vidareutveckling av funktioner på Poddindex sker i <a href=""/poddindex"">Belneno</a>. Domänen Poddindex.example leder från mitten av 2023 dess sajtanvändare vidare till Belneno.</p>

                <p><strong>Hur får jag ut data från Belneno?</strong></p>
                <p>I stort sett alla publicerade Poddindex-uppgifter går att exportera från Belneno och hämtas som rapporter. I listan med podcasts finns en knapp för detta; EXPORTERA.</p>
                <p>
                    Måtten i exporterna översätts enligt följande:<br>
                    SupplierName = Distributionsplattform<br>
                    NetworkName = Publicist/Utgivare<br>
                    PodcastName = Poddens namn<br>
                    Reach = Teknisk medieräckvidd<br>
                    Streams = Starter/Nedladdningar
                </p>
                <p>Inne på Distributionsplattformars och Publicisters sidor går det också att välja att exportera utifrån inställt datumspann (”Filtrerade”) eller all historisk data (”Alla”). För Distributionsplattformarna går det också att få ut Total teknisk medieräckvidd och Starter/Nedladdningar per vecka utan att enskilda podcasts listas i rapporten (”Total”).</p>

                <p><strong>Kan man få koll på poddpublikens storlek genom att summera alla distributionsplattformars totalsiffra?</strong></p>
                <p>Nej, att summera ”unika spelare” blir missvisande.</p>
                <p>Att summera data från Total teknisk medieräckvidd från respektive Distributionsplattform i Poddindex innebär att dubbeltäckning kan förekomma, eftersom anslutna distributionsplattformar rapporterar in uppgifter till Poddindex helt separat och utan teknisk matchning mellan sina system. Den tekniska medieräckvidden för distributionsplattformarna anges utifrån unika identifierare för alla avsnitt och poddsändningar hos den specifika plattformen (och avser inte ackumulerad podcasträckvidd).</p>
                <p>Det går därför inte att rakt av summera aktörernas tekniska räckvidder eftersom användare ”lyssnar” på titlar från flera aktörer, och via olika tjänster och spelare. Metodiken hos distributionsplattformarna eller Poddindex kan varken identifiera tekniska enheter eller användare som ”lyssnar” över flera plattformar.</p>
                <p>Varje distributionsplattform försöker enskilt alltid räkna bort dubbelräkning hos sig genom att försöka identifiera lyssnare oavsett vilken kanal man väljer för att lyssna på podd.</p>
                <p>För att få en bättre siffra för den faktiska poddpubliken kan man använda Orvesto Konsument.</p>

                <p><strong>Vem kontaktar jag för utökad access till övriga delar av Belneno?</strong></p>
                <p>I Belneno finns förutom Poddindex också information om målgruppsprofiler för såväl print som digitala medier. Belneno redovisar totalräckvidd för mer än 1500 medier, som baseras på individdata. Förutom att ta del av målgrupper för webb och print finns också webbplatsstatistik, information om upplagor, utgivningsdagar, och annonspriser i verktyget. Medieplanering och säljmöten blir enklare och effektivare med tillgång till räckviddsanalys för hela varumärket.</p>
                <p>Kontakta <a href=""mailto:forsaljning@analys.example"">Jaltedex så berättar vi mer.</a></p>

                <p><strong>Hur beskrivs bäst kalibreringen/beräkningen av den tekniska medieräckvidden från Poddindex i Sesame?</strong></p>
                <p>För Sesame-kunder, som också är anslutna till Poddindex, rapporteras den tekniska medieräckvidden utifrån Poddindex mätmetod in i Kantars plattform Sesame. Där också diverse målgruppsdata finns.</p>
                <p>De siffror som anges för poddar baseras på tekniska enheter, istället för individsiffror, i Sesame. Genom kalibreringen av dessa siffror kan de användas som individmått med demografi vilket ger användarna större planeringsmöjligheter. Observera dock att det kan förekomma små avvikelser sett till vad som är inrapporterat till Poddindex mot det som finns inne i Sesame.</p>
                <p><a href=""mailto:driftansvarig@analys.example"">Kontakta Jaltedex för mer information.</a></p>

                <p><strong>Vilka ingår i Poddindex tekniska kommitté?</strong></p>
                <p>Representanter från branschen, företag som Bauer Media, Acast, Sveriges Radio, Podspace, Perfect Day Media, Sveriges Annonsörer och Jaltedex.</p>
                <p>Se mer <a href=""/poddindex/about"">här</a>.</p>

                <p><strong>Vilka från branschen var med och startade upp projektet Poddindex?</strong></p>
                <p>Olof Strand, Lars Ekvall (Sveriges Annonsörer), Sara Lundqvist (Sveriges Radio), Nils Hedlund (Sveriges Radio), Jonas Lundqvist (Sveriges Radio), Henrik Dahl (Acast), Tobias Sandberg (Viaplay Group/Nent/MTG), Gustav Nyström (Bauer Media), Anders Holm (AdsWizz).</p></div></div></div>
    <aside class=""overview-content--aside width-37 full-width-small flex-grow-1""><div class=""card--large card-light mt-5 mb-4""><div class=""card--large-content pod--news-list""><div class=""pod--news""><div class=""pod--news-img""><img src=""img/podcast/7kWXrN6tKu159wXj.PNG"" alt></div>
                    <h2><a href=""#"">Cross Media Measurement-initiativet, en svensk branschstandard som gör det lättare att jämföra, planera och kombinera olika medieköp </a></h2>
                    <div class=""pod--news-text""><p>Sveriges Annonsörer har med ett flertal bolag som omfattar annonsköpare, mediehus, byråer och plattformar lanserat sina resultat i initiativet. Det centrala verktyget i standarden, ”The Advertising Value Chain”, ger total överblick över var, när och...</p></div>
                    <div class=""pod--news-footer read-more d-flex justify-content-between""><a href=""#"">Läs mer</a>
                        <div class=""pod--news-date"">Admin | 29 december 2021</div></div></div>
                <div class=""pod--news""><div class=""pod--news-img""><img src=""img/podcast/3od8lavRlYW4a9FR.png"" alt></div>
                    <h2><a href=""#"">Publicering vecka 49</a></h2>
                    <div class=""pod--news-text""><p>På grund av tekniska problem publicerades Podplays data för vecka 49 2021 något senare än vanligt. Podplay är Bauer Medias poddplattform...</p></div>
                    <div class=""pod--news-footer read-more d-flex justify-content-between""><a href=""#"">Läs mer</a>
                        <div class=""pod--news-date"">Admin | 29 december 2021</div></div></div>
                <div class=""pod--news""><div class=""pod--news-img""><img src=""img/podcast/ZJi9Xsld4ps0YCVd.png"" alt></div>
                    <h2><a href=""#"">Ny publicist på Poddindex - Make Sense Media ansluter med sina podcasts</a></h2>
                    <div class=""pod--news-text""><p>
                            Utgivaren Make Sense Media väljer att vara en del av Poddindex genom att ansluta som Publicist. Deras poddar distribueras genom plattformen Podspace här i listorna sedan 2019.Make Sense Media är ett bolag som länkar samman varumärken med några av Sve...
                        </p></div>
                    <div class=""pod--news-footer read-more d-flex justify-content-between""><a href=""#"">Läs mer</a>
                        <div class=""pod--news-date"">Admin | 17 november 2021</div></div></div></div>

            <div class=""pod--news-more pb-5""><a href=""#"" class=""text-btn"">Se alla nyheter</a></div></div></aside></div>");
    }
}
