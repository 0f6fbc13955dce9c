namespace OptiGraphExtensions.Features.Common.Services;

/// <summary>
/// Where Optimizely Graph is and the keys that the add-on uses with it, as the site configures them.
/// </summary>
public class OptimizelyGraphSettings
{
    public string GatewayAddress { get; set; } = string.Empty;

    public string AppKey { get; set; } = string.Empty;

    public string Secret { get; set; } = string.Empty;

    public string SingleKey { get; set; } = string.Empty;
}
