/*
 * Shared base for components. It gathers the Class and Style parameters through a class builder
 * and a style builder, makes sure an ElementId exists and wraps IJSRuntime calls. Subclasses
 * extend BuildClasses and BuildStyles to add their own entries, and ClassNames and StyleNames read
 * the builders' results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MockData.Utilities;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

public abstract class CommonComponentBase : ComponentBase
{
    private readonly IClassBuilder classBuilder;
    private readonly IStyleBuilder styleBuilder;
    
    [Inject]
    public IClassProvider ClassProvider { get; set; }
    
    [Inject]
    public IJSRuntime JSRuntime { get; set; }
    
    [Parameter]
    public string ElementId { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public bool Hidden { get; set; }
    
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }
    
    
    public CommonComponentBase()
    {
        classBuilder = new ClassBuilder();
        styleBuilder = new StyleBuilder();
    }
    
    /// <summary>
    /// The builders are filled only here, once, so later changes to Class or Style do not reach
    /// ClassNames or StyleNames. A missing ElementId gets a random string, so JS calls always have
    /// an id to target.
    /// </summary>
    protected override void OnInitialized()
    {
        BuildClasses(classBuilder);
        BuildStyles(styleBuilder);
        
        if (ElementId is null)
            ElementId = MockHelpers.GetRandomString();
        
        base.OnInitialized();
    }

    /// <summary>
    /// An override that does not call base drops the Class parameter.
    /// </summary>
    protected virtual void BuildClasses(IClassBuilder classBuilder)
    {
        classBuilder.Append(Class);
    }
    
    protected virtual void BuildStyles(IStyleBuilder styleBuilder)
    {
        styleBuilder.Append(Style);
    }

    public async Task JSInvokeVoidAsync(string identifier)
    {
        await JSRuntime.InvokeVoidAsync(identifier);
    }
    
    /// <summary>
    /// Forwards args as the parameter list of the JS function; the overload above is for calls
    /// without arguments.
    /// </summary>
    public async Task JSInvokeVoidAsync(string identifier, params object[] args)
    {
        await JSRuntime.InvokeVoidAsync(identifier, args);
    }
    
    public string ClassNames { get { return classBuilder.GetClass(); } }
    public string StyleNames { get { return styleBuilder.GetStyle(); } }
}
