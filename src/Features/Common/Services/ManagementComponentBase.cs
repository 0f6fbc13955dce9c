using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;

namespace OptiGraphExtensions.Features.Common.Services;

/// <summary>
/// What the admin screens share: the notification bars, the busy flags, the browser's delete
/// confirm, the signed-in user's name and the pager over the screen's list.
/// </summary>
public abstract class ManagementComponentBase<TItem> : ComponentBase
{
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = null!;

    [Inject]
    protected AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;

    protected string? ErrorMessage { get; set; }

    protected string? SuccessMessage { get; set; }

    protected bool IsLoading { get; set; }

    protected bool IsSyncing { get; set; }

    protected int CurrentPage { get; set; } = 1;

    protected int PageSize { get; set; } = 10;

    /// <summary>
    /// The list that the pager pages through.
    /// </summary>
    protected abstract IEnumerable<TItem> PagedItems { get; }

    protected int TotalItems => PagedItems.Count();

    protected int TotalPages => (TotalItems + PageSize - 1) / PageSize;

    protected IEnumerable<TItem> CurrentPageItems => PagedItems.Skip((CurrentPage - 1) * PageSize).Take(PageSize);

    protected void GoToPage(int page)
    {
        if (page >= 1 && page <= TotalPages)
        {
            CurrentPage = page;
        }
    }

    protected void GoToPreviousPage() => GoToPage(CurrentPage - 1);

    protected void GoToNextPage() => GoToPage(CurrentPage + 1);

    /// <summary>
    /// Keeps the current page on the list after it has shrunk.
    /// </summary>
    protected void KeepPageInRange() => CurrentPage = Math.Clamp(CurrentPage, 1, Math.Max(1, TotalPages));

    protected void ClearMessages()
    {
        ErrorMessage = null;
        SuccessMessage = null;
    }

    protected async Task<bool> ConfirmDelete()
    {
        return await JSRuntime.InvokeAsync<bool>("confirm", "Are you sure you want to delete this item?");
    }

    protected async Task<string?> GetUserNameAsync()
    {
        var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        return state.User.Identity?.Name;
    }
}

/// <summary>
/// A screen whose list is kept per language: the site's languages and the language filter.
/// </summary>
public abstract class LanguageManagementComponentBase<TItem> : ManagementComponentBase<TItem>
{
    [Inject]
    protected LanguageService LanguageService { get; set; } = null!;

    protected IList<LanguageInfo> AvailableLanguages { get; set; } = new List<LanguageInfo>();

    protected string? SelectedLanguageFilter { get; set; }

    protected override void OnInitialized()
    {
        AvailableLanguages = LanguageService.GetAvailableLanguages();
    }

    protected void OnLanguageFilterChanged(ChangeEventArgs e)
    {
        SelectedLanguageFilter = e.Value?.ToString();
        CurrentPage = 1;
    }

    protected string GetLanguageDisplayName(string? languageCode) => LanguageService.GetLanguageDisplayName(languageCode);
}
