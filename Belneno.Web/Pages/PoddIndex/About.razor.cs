/*
 * Renders a static information page in two columns, built by hand on a RenderTreeBuilder rather
 * than from Razor markup. BuildRenderTree writes a flex container. Its left side is one large
 * block of prewritten HTML. Its right side is an aside that lists the entries of a static news
 * array, followed by a link to the full news list. Each entry is drawn by BuildNewsItem, which
 * calls AddNewsLink twice: once for the headline and once for a read-more link, both pointing at
 * the same news address. The code here reads only constants and a static array, so each render
 * produces the same tree.
 */
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages.PoddIndex
{
    /// <summary>
    /// The page is served at the route below and wrapped in PodOverviewLayout, so only the content
    /// area is built here.
    /// </summary>
    [Authorize]
    [AllowAnonymous]
    [Layout(typeof(PodOverviewLayout))]
    [Route("/poddindex/about")]

    public class About : PageComponent
    {
        /// <summary>
        /// Every news entry's headline and read-more link go to this one address, whichever entry
        /// is shown. The href is relative, so NavLink resolves it against the app's base URI.
        /// </summary>
        private const string NewsLink = "poddindex/news/d0c739bc-5260-452c-8bc1-886c3a2581ff";

        /// <summary>
        /// Holds the display text for one aside entry. Image is a relative path placed into an img
        /// src. Date is shown exactly as given, so it can carry more than a date, and it is never
        /// parsed or sorted.
        /// </summary>
        private sealed record NewsItem(string Image, string Title, string Summary, string Date);

        /// <summary>
        /// Static and read-only, so all instances share the same three entries. They render in
        /// array order from top to bottom, so reordering the array reorders the aside.
        /// </summary>
        private static readonly NewsItem[] LatestNews =
        {
            new NewsItem(
                "img/podcast/7kWXrN6tKu159wXj.PNG",
                "Cross Media Measurement-initiativet, en svensk branschstandard som gör det lättare att jämföra, planera och kombinera olika medieköp",
                "Sveriges Annonsörer har med ett flertal bolag som omfattar annonsköpare, mediehus, byråer och plattformar lanserat sina resultat i initiativet. Det centrala verktyget i standarden, ”The Advertising Value Chain”, ger total överblick över var, när och...",
                "Admin | 29 december 2021"),
            new NewsItem(
                "img/podcast/3od8lavRlYW4a9FR.png",
                "Publicering vecka 49",
                "På grund av tekniska problem publicerades Podplays data för vecka 49 2021 något senare än vanligt. Podplay är Bauer Medias poddplattform...",
                "Admin | 29 december 2021"),
            new NewsItem(
                "img/podcast/ZJi9Xsld4ps0YCVd.png",
                "Ny publicist på Poddindex - Make Sense Media ansluter med sina podcasts",
                "Utgivaren Make Sense Media väljer att vara en del av Poddindex genom att ansluta som Publicist. Deras poddar distribueras genom plattformen Podspace här i listorna sedan 2019.Make Sense Media är ett bolag som länkar samman varumärken med några av Sve...",
                "Admin | 17 november 2021"),
        };

        /// <summary>
        /// Raw string literal, so the compiler strips the closing quotes' indentation from every
        /// line. The string holds the whole left column, including its own opening and closing div
        /// tags. It is inserted as raw HTML through AddMarkupContent, so its tags must stay
        /// balanced; an unclosed tag would change where the following aside nests in the page.
        /// </summary>
        private const string MainContentMarkup = """
            <div class="overview-content--main width-63"><div class="card--large card-light pod--page mt-5 mr-3 mb-5 ml-3"><div class="card--large-content"><h1>Om Poddindex</h1>
                <p>
                    Poddindex är en granskad och validerad mätvaluta för poddar anslutna till listorna, med detta har alla som arbetar inom branschen en gemensam valuta med en teknisk medieräckvidd som man kan referera till. Listorna är säkerställda så att de är korrekta enligt de mätregler som Poddindex tekniska kommitté efterlever.
                </p>
                <p>
                    Poddindex uppvisar data om podcasts utifrån teknisk mätning där robottrafik och multipla nedladdningar filtreras bort. På så vis får man fram en faktisk medieräckvidd och antal lyssningar per podd per vecka. Detta i ett led i att skapa större transparens och exkludera robottrafik (Ad Fraud/annonsbedrägerier).
                </p>
                <p>
                    Poddindex mäter teknisk medieräckvidd, ej annonsräckvidd, och det gäller för alla episoder (hela mediekataloger) och styrs också av 60 sek startat/nedladdat enligt regelverket. Då hela mediekataloger uppdateras veckovis kan man inte säga att veckoräckvidden avser avsnittsräckvidd.
                </p>
                <p>
                    Podcasts har olika utgivningsfrekvens, det vill säga släpps olika antal avsnitt under olika typer av perioder. Detta speglas i kolumnen Antal avsnitt i listan. Många podcasts släpper ett nytt avsnitt varje vecka, men vissa släpper flera avsnitt under en och samma vecka.
                </p>
                <p>
                    Alla distributionsplattformar för podcasts i Sverige är välkomna att ansluta sig till Poddindex, det innebär att man som aktör ansöker om certifiering som Plattform samt genomgår granskning genom konceptet Sample Audit. Se certifieringsprocess nedan.
                </p>
                <p>
                    Även de utgivare/medier/produktionsbolag som ger ut en podcast genom någon av de anslutna distributionsplattformarna kan ansluta, då som Publicist, och få sitt varumärke exponerat i listan samt samla sina poddar på en egen sida i Poddindex.
                </p>
                <p>
                    De aktörer som är både distributionsplattform och utgivare ansluter som Plattform.
                </p>

                <h2>Hur teknisk medieräckvidd och nedladdningar mäts och redovisas i Poddindex</h2>
                <p>
                    Olika begrepp om podcastmätning används synonymt i branschen. På Poddindex mäts Teknisk medieräckvidd och starter/nedladdningar. Dessa mått är tydligt definierade inom IAB Podcast Measurement Technical Guidelines, men dessa är inte de enda som florerar på marknaden. Poddindex, podcastaktörer, mediesäljare och mediebyråer har ett ansvar i att terminologin efterlevs konsekvent. Se vår tydliggörande tabell med begrepp <a href="/poddindex/faq">här</a>.
                </p>
                <p><strong>Teknisk Medieträckvidd = IAB Listeners:</strong> baseras på antalet unika spelare och är en veckoräckvidd på alla poddar som är med på Poddindex. Till exempel en webbläsare, en app, eller annan enhet för uppspelning av ljud. Podcastkonsumtion sker på en mängd plattformar och metoden för att identifiera unikitet kan anpassas beroende på plattform. Då hela mediekataloger uppdateras veckovis kan man inte säga att veckoräckvidden avser avsnittsräckvidd.
                </p>
                <p><strong>Starter/Nedladdningar = IAB Downloads:</strong> innebär tekniskt mätta lyssningar som baseras på antalet starter över 60 sekunder och fullständiga nedladdningar. Uppvisas med antal "lyssningar" per vecka. Värdet för Starter/Nedladdningar är högre än medieräckvidden pga. att samma unika spelare kan starta samma avsnitt flera gånger eller lyssna på flera avsnitt under en given period.
                </p>
                <p>
                    För detaljerad information om hur allt mäts, <a href="/poddindex/measure">läs regelverket (på engelska).</a></p>
                <p><strong>Antal avsnitt:</strong> Måttet är en uträkning av enskild podcasts utgivningsfrekvens för den angivna veckan, det vill säga antal avsnitt släppta under vald period (vecka). Alla podcasts släpper olika antal avsnitt under olika typer av perioder, detta kan variera stort över tid för enskilda shower/program.
                </p>
                <p>
                    Många podcasts släpper ett nytt avsnitt varje vecka, medan andra släpper flera avsnitt under en och samma vecka. Det kan vara både en kortversion och en långversion, eller helt nya unika avsnitt som vid nyhetsrapportering.
                </p>
                <p>
                    Podcasts som släpper flera avsnitt under en vecka tenderar att uppvisa högre Teknisk Medieräckvidd. En ökad veckofrekvens, alltså när en podd släpper två eller flera avsnitt i veckan, kan ge något till betydligt större teknisk medieräckvidd, något man bör ta hänsyn till vid analys av topplistan på Poddindex.
                </p>
                <p>
                    Veckofrekvensen kan också påverkas av huruvida distributionsplattformen eller publicisten valt att släppa avsnitt öppet direkt eller exklusivt i exempelvis egna kanaler. Vid det senare scenariot är det vanligt med eftersläpp i öppna kanaler. Vid eftersläpp uppvisas således missvisande frekvensinformation i Poddindex då veckosiffror i Poddindex baseras på öppna kanaler.
                </p>
                <p>
                    Veckofrekvensen för varje enskild podd på topplistan går att ta del av på <a href="/poddindex">lista.example/poddindex</a></p>

                <h2>Syftet med Poddindex</h2>
                <p>
                    Poddindex skapar en trygghet för alla annonsörer och mediebyråer när de skall investera i detta digitala medie. Genom att ha en gemensam valuta där man har enats om hur man skall mäta den tekniska räckvidden kan man enkelt jämföra alla poddar som är listade på samma villkor. Resultatet är att exempelvis en annonsköpare kan planera sina medieköp genom att få en uppskattning om hur många individer man kan nå ut till och få sig en uppskattning om annonslagret hos respektive podd.
                </p>
                <p><strong>Läs vårt avsnitt med vanliga frågor och svar <a href="/poddindex/faq">här</a>.</strong></p>
                <h2>Anslutningsprocess för Distributionsplattformar</h2>
                 <ul><li>Skicka ett <a href="mailto:karin.exempelsson@matning.example">mejl</a> till Jaltedex om förfrågan att ansluta.</li>
                    <li>Distributionsplattformen säkerställer att man mäter teknisk medieräckvidd och starter/nedladdningar i enlighet med gällande regelverk.</li>
                    <li>En arbetsgrupp för Poddindex tar fram en process för hur sökandes plattform ska valideras.</li>
                    <li>Om processen inkluderar ett systemtest kommer testresultat att diskuteras inom arbetsgruppen inklusive sökande. Det finns möjlighet att justera och testa igen.</li>
                    <li>Debitering för att som Plattform ansluta till Poddindex är en fast kvartalskostnad, från 21 800 kr per kvartal beroende på storlek.</li>
                    <li>Projektledning, anpassning av Poddindex databas samt extra arbete utanför standardprocessen har en kostnad baserad på arbetstid.</li></ul>

                <h2>Anslutningsprocess för Publicister och Utgivare</h2>
                <p>Gäller de utgivare som har sina poddar hos en redan ansluten distributionsplattform.</p>

                <ul><li>Skicka ett <a href="mailto:karin.exempelsson@matning.example"> mejl till Jaltedex</a> om att ansluta.</li>
                    <li>Jaltedex säkerställer att korrekt uppgifter om utgivaren skickas med i dataimport från ansluten Plattform.</li>
                    <li>Utgivare och publicister får sitt varumärke exponerat i egen kolumn i listorna.</li>
                    <li>Debitering för att som utgivare ansluta till Poddindex är en fast kvartalsavgift som baseras på om man har upp till nio eller över 10 podcasts representerade.</li></ul>

                <p>Se anslutna Publicister <a href="/poddindex/faq">här</a>.</p>

                <h2>Poddindex tekniska kommitté</h2>
                <p>Poddindex tekniska kommitté arbetar gemensamt med att vidareutveckla och anpassa mätvalutan utifrån marknadens behov. Samtliga plattformsaktörer anslutna på Poddindex är representerade och har ett stort deltagande i arbetet. Poddindex tekniska kommitté möts ungefär en gång i månaden.</p>

                <p>
                    Olle Testberg - Bauer Media, Ordförande<br>
                    Erik Modellsson - Acast<br>
                    Sara Fiktivsson - Sveriges Radio<br>
                    Jonas Provberg - Podspace / Bowtie<br>
                    Henrik Låtsasson - Perfect Day Media<br>
                    Fredrik Påhittsson - Sveriges Annonsörer<br>
                    Karin Exempelsson - Jaltedex<br>
                    Nils Provsson - Jaltedex
                </p>

                <h2>Kontakt</h2>
                <p>För frågor gällande publicerade trafiktal, hur du blir kund, drift, generellt och fakturafrågor:</p>
                <p><strong>Karin Exempelsson</strong><br>
                    <a href="mailto:karin.exempelsson@matning.example">karin.exempelsson@matning.example</a></p>
                <p>För avtalsfrågor:</p>
                <p><strong>Nils Provsson</strong><br>
                    <a href="mailto:nils.provsson@matning.example">nils.provsson@matning.example</a></p>
                <p><strong>REGELVERKET:</strong> <a href="/poddindex/measure">SWEDISH PODCAST MEASUREMENT STANDARDS</a></p>
                <p><strong>JALTEDEX MEDIA SWEDEN AB</strong><br>
                    111 20 Stockholm
                </p>
                <p>Poddindex förvärvades av Jaltedex från Sveriges Annonsörer i december 2019.</p></div></div></div>
            """;

        /// <summary>
        /// Sequence numbers are fixed constants that Blazor uses to match frames between renders,
        /// so each call site keeps its own number. Loops reuse one number and rely on OpenRegion to
        /// keep nested calls apart.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outer flex container: the main markup (width-63) and the aside (width-37) sit side
            // by side, pushed apart by justify-content-between.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "overview-content d-flex justify-content-between");
            builder.AddMarkupContent(2, MainContentMarkup);

            // The aside holds one card with two parts: the news list and the more-news link.
            builder.OpenElement(3, "aside");
            builder.AddAttribute(4, "class", "overview-content--aside width-37 full-width-small flex-grow-1");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card--large card-light mt-5 mb-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card--large-content pod--news-list");
            // Each entry gets a region with the same sequence 9. The region gives BuildNewsItem a
            // fresh numbering space, so its own numbers starting at 0 do not clash with the 0 to
            // 16 used here. With the three entries in LatestNews, this emits three regions, each
            // holding one pod--news div with two NavLinks.
            foreach (var news in LatestNews)
            {
                builder.OpenRegion(9);
                BuildNewsItem(builder, news);
                builder.CloseRegion();
            }
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "pod--news-more pb-5");
            // NavLinkMatch.All marks the link active only when the whole current path matches
            // poddindex/news. It therefore stays inactive on this page and on single news pages
            // beneath that path.
            builder.OpenComponent<NavLink>(12);
            builder.AddAttribute(13, "href", "poddindex/news");
            builder.AddAttribute(14, "Match", NavLinkMatch.All);
            builder.AddAttribute(15, "class", "text-btn");
            // The ChildContent fragment gets its own builder, whose numbering starts at 0.
            // AddContent writes the label as encoded text.
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Se alla nyheter")));
            builder.CloseComponent();
            builder.CloseElement();

            // These three calls close, in order, the card div opened at sequence 5, the aside, and
            // the outer flex div. The news list div and the more-link div were already closed
            // above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes one entry as a pod--news div containing the image, the headline link inside an
        /// h2, the summary paragraph, and a footer with a read-more link and the date text. Image,
        /// Summary and Date are interpolated into markup strings and inserted as HTML, so
        /// characters such as &lt; or &amp; in them are read as markup. The two link texts go
        /// through AddContent and show literally.
        /// </summary>
        private static void BuildNewsItem(RenderTreeBuilder builder, NewsItem news)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pod--news");
            builder.AddMarkupContent(2, $"<div class=\"pod--news-img\"><img src=\"{news.Image}\" alt></div>");

            builder.OpenElement(3, "h2");
            // AddNewsLink wraps its NavLink in a region. That lets it be called twice in this
            // method, at sequences 4 and 8, with the same inner numbers each time.
            AddNewsLink(builder, 4, news.Title);
            builder.CloseElement();

            // The summary is wrapped in a div and paragraph in one markup frame, so the renderer
            // does not diff its parts individually.
            builder.AddMarkupContent(5, $"<div class=\"pod--news-text\"><p>{news.Summary}</p></div>");

            // Footer row: the read-more link sits on the left and the date on the right, spread
            // apart by the flex classes.
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "pod--news-footer read-more d-flex justify-content-between");
            AddNewsLink(builder, 8, "Läs mer");
            builder.AddMarkupContent(9, $"<div class=\"pod--news-date\">{news.Date}</div>");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits a NavLink to NewsLink with the given text as its content. The caller's sequence
        /// opens a region, and numbering inside restarts at 0, so any parent can call this without
        /// reserving free numbers. The lambda captures text, so each link renders its own label
        /// rather than the last one passed.
        /// </summary>
        private static void AddNewsLink(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<NavLink>(0);
            builder.AddAttribute(1, "href", NewsLink);
            // With NavLinkMatch.All and the fixed address, these links are marked active only
            // while that exact news page is open.
            builder.AddAttribute(2, "Match", NavLinkMatch.All);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
