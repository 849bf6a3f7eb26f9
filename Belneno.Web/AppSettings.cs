namespace Belneno.Web;

/// <summary>
/// The client's settings, bound from wwwroot/appsettings.json.
/// </summary>
public class AppSettings
{
    public ClientConfigurationSettings ClientConfigurations { get; set; } = new();
}

public class ClientConfigurationSettings
{
    public bool IsDebugging { get; set; }

    public ApiSettings Api { get; set; } = new();
}

public class ApiSettings
{
    /// <summary>
    /// Address of the REST API, ending with a slash; every relative request is made against it.
    /// </summary>
    public string BaseUrl { get; set; } = string.Empty;
}
