using System.Globalization;

namespace OptiGraphExtensions.Features.Common.Services;

public record LanguageInfo(string LanguageCode, string DisplayName);

/// <summary>
/// The languages that the screens offer: the language codes that the site has enabled, each with its
/// display name.
/// </summary>
public class LanguageService
{
    private readonly IReadOnlyList<string> _languageCodes;

    public LanguageService(IReadOnlyList<string> languageCodes)
    {
        _languageCodes = languageCodes;
    }

    public IList<LanguageInfo> GetAvailableLanguages()
    {
        return _languageCodes.Select(code => new LanguageInfo(code, GetLanguageDisplayName(code))).ToList();
    }

    public string GetLanguageDisplayName(string? languageCode)
    {
        if (string.IsNullOrEmpty(languageCode))
        {
            return languageCode ?? string.Empty;
        }

        try
        {
            return CultureInfo.GetCultureInfo(languageCode).DisplayName;
        }
        catch (CultureNotFoundException)
        {
            return languageCode;
        }
    }
}
